// Stand-in for the Unity engine (not Unity itself): renderers, particles, sound and UI hold their settings and draw
// nothing. A sprite is a size and a colour; a sound that plays writes its object's name to the console.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Vector2 size;

		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[0];

		public int positionCount
		{
			get => positions.Length;
			set => Array.Resize(ref positions, value);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index) => positions[index];
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1;
		public float startLifetime = 5;
		private float shapeRadius = 1;

		public ShapeModule shape => new ShapeModule(this);

		public struct ShapeModule
		{
			private readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float radius
			{
				get => system.shapeRadius;
				set => system.shapeRadius = value;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The clip ends as soon as it starts.</summary>
		public bool isPlaying => false;

		public void Play()
		{
			Transform parent = transform.parent;
			Console.WriteLine("sound: " + (parent == null ? "" : parent.gameObject.name + "/") + gameObject.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
