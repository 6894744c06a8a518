/*
 * Links a delivery-point object to the package it belongs to.
 */
using UnityEngine;

public class PackageTarget : MonoBehaviour
{
	public Package ParentPackage;
}
