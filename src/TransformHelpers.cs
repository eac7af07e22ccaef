/*
 * Works on Transform hierarchies by name. It copies a hierarchy's structure into new empty
 * GameObjects, finds a Transform by name with optional namespace stripping, and adds or removes a
 * name prefix ended by a delimiter (':' by default), which acts as a namespace.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class TransformHelpers
{
	public enum SearchNamespacesMode : int
	{
		Ignore = 0,
		Respect = 1
	}
	
	private const char defaultNamespaceDelimeter = ':';

	#region Hierarchy Management
	/// <summary>
	/// Builds one new empty GameObject for each active Transform under root, root included. It then
	/// wires up parents and copies local position, rotation, scale and layer; no components are
	/// copied. The returned list follows the originals' order.
	/// </summary>
	public static List<Transform> CreateDuplicateHierarchy (Transform root, string suffix = " (Duplicate)") 
	{
		List<Transform> tempHierarchy = new List<Transform>(root.GetComponentsInChildren<Transform>());
		List<Transform> duplicateHierarchy = new List<Transform>();

		for (int i=0; i<tempHierarchy.Count; ++i) {
			// All copies are created first so the second loop can find any copy's parent by the
			// original's index.
			duplicateHierarchy.Add(new GameObject(String.Format("{0}{1}", tempHierarchy[i].name, suffix)).transform);
		}

		for (int i=0; i<tempHierarchy.Count; ++i) {
			if (tempHierarchy[i].parent != null) {
				int parentIndex = tempHierarchy.IndexOf(tempHierarchy[i].parent);
				// The root's parent is outside the list. The root copy therefore joins the
				// original root's parent, or stays at scene level if the root has none.
				if (parentIndex < 0) {
					// If the parent is not part of the hierarhcy, simply assign the parent
					// for the duplicate transform the same as the original
					duplicateHierarchy[i].parent = tempHierarchy[i].parent;
				} else {
					// If the parent is in the hierarchy, assign the duplicate parent hierarchy
					// to the duplicate transform, same as the original
					duplicateHierarchy[i].parent = duplicateHierarchy[parentIndex];
				}
			}

			// Copy the original transform (isLocal)
			duplicateHierarchy[i].localPosition = tempHierarchy[i].localPosition;
			// Local values are set after parenting, so each copy matches its original relative to
			// its own parent.
			duplicateHierarchy[i].localRotation = tempHierarchy[i].localRotation;
			duplicateHierarchy[i].localScale = tempHierarchy[i].localScale;

			// Set layer of duplicate hierarchy
			duplicateHierarchy[i].gameObject.layer = tempHierarchy[i].gameObject.layer;
		}

		return duplicateHierarchy;
	}
	#endregion

	public static Transform GetTransformInHierarchy(string transformName, Transform root,
	                                                [System.Runtime.InteropServices.OptionalAttribute]
	                                                [System.Runtime.InteropServices.DefaultParameterValue(SearchNamespacesMode.Respect)]
	                                                SearchNamespacesMode searchMode,
	                                                char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// Passing true gathers inactive Transforms too.
		return GetTransformInHierarchy(transformName, root.GetComponentsInChildren<Transform>(true), searchMode, namespaceDelimeter);	// include inactive
	}

	public static Transform GetTransformInHierarchy(string transformName, Transform[] hierarchy, 
	                                                [System.Runtime.InteropServices.OptionalAttribute]
	                                                [System.Runtime.InteropServices.DefaultParameterValue(SearchNamespacesMode.Respect)]
	                                                SearchNamespacesMode searchMode,
	                                                char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// Transforms are checked in hierarchy order, and for each one the exact name is tried
		// before the stripped one, so an earlier stripped match beats a later exact match. In
		// Ignore mode, 'rig:arm' matches 'arm' because everything up to the last delimiter is
		// dropped. In Respect mode, only exact names match.
		foreach (Transform t in hierarchy) {
			// Look for exact match first
			if (t.name == transformName) {
				return t;
			}
			if (searchMode == SearchNamespacesMode.Ignore) {
				// Try to match without considering namespace
				if (t.name.IndexOf(namespaceDelimeter) >= 0) {
					string noNamespaceTName = t.name.Substring(t.name.LastIndexOf(namespaceDelimeter) + 1);
					if (noNamespaceTName == transformName) {
						return t;
					}
				}
			}
		}

		// Couldn't find the transformName
		return null;
	}

	#region Namespaces
	public static void ClearNamespace(Transform transform, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// Removes everything up to and including the first delimiter, so 'a:b:c' becomes 'b:c'.
		// With no delimiter, IndexOf gives -1, so the name is unchanged.
		transform.name = transform.name.Substring(transform.name.IndexOf(namespaceDelimeter) + 1);
	}
	public static void ClearNamespace(Component[] hierarchy, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// foreach casts each element to Transform, so every entry must be one.
		foreach (Transform t in hierarchy) {
			ClearNamespace(t, namespaceDelimeter);
		}
	}
	
	public static void SetNamespace(Transform transform, string namespaceString, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// Clearing first replaces an existing prefix instead of stacking, so 'ns:x' set to 'ns'
		// stays 'ns:x'.
		ClearNamespace(transform, namespaceDelimeter);
		transform.name = string.Format("{0}{1}{2}", namespaceString, namespaceDelimeter, transform.name);
	}
	public static void SetNamespace(Component[] hierarchy, string namespaceString, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		foreach (Transform t in hierarchy) {
			SetNamespace(t, namespaceString, namespaceDelimeter);
		}
	}
	#endregion
}
