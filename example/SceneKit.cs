using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene file would hold, built from code: named objects, the game's components on them, and blank
/// placeholders in every serialized reference that the builder leaves empty.
/// </summary>
public static class SceneKit
{
	static readonly HashSet<string> s_widgets = new HashSet<string>
	{
		"UILabel", "UISprite", "UITexture", "UIWidget", "UIButton", "UIGrid", "UIScrollView", "UIPanel", "UITweener",
		"TweenAlpha", "TweenPosition", "TweenScale", "TweenRotation", "TweenColor", "UIAnchor", "UICamera"
	};

	/// <summary>A new object under a parent (or at the root), with the given components.</summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Make<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Fills every empty serialized reference of an engine or widget type with a blank placeholder: a child
	/// object named after the field (with the component the field wants), a blank asset, or an empty list.
	/// Returns the component.
	/// </summary>
	public static T Fill<T>(T component) where T : Component
	{
		for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
				object value = f.GetValue(component);
				if (value is UnityEngine.Object && (UnityEngine.Object)value != null) continue;
				if (value != null && !(value is UnityEngine.Object)) continue;
				object blank = Blank(f.FieldType, f.Name, component.transform);
				if (blank != null) f.SetValue(component, blank);
			}
		}
		return component;
	}

	static object Blank(Type type, string name, Transform parent)
	{
		if (type == typeof(GameObject)) return Make(name, parent);
		if (type == typeof(Transform)) return Make(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (type.Namespace == "UnityEngine" || s_widgets.Contains(type.Name)))
			return Make(name, parent, type).GetComponent(type);
		if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
		if (type == typeof(Material)) return new Material { name = name };
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		return null;
	}
}
