/*
 * Helpers that return an existing component or GameObject and create one when the lookup finds
 * nothing.
 */
using UnityEngine;

namespace jalriNor.Unity
{
	public static class GameObjectExtensions
	{
		public static T GetComponentOrNew<T>(this GameObject gameObject) where T: Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				component = gameObject.AddComponent<T>();
			}
			return component;
		}
		

		/// <summary>
		/// Uses the given object if it is non-null, else finds one by name, else creates a new root
		/// object with that name.
		/// </summary>
		public static GameObject FindOrNew(string name, GameObject gameObject)
		{
			if (gameObject == null)
			{
				gameObject = GameObject.Find(name);
			}

			if (gameObject == null)
			{
				gameObject = new GameObject(name);
			}

			return gameObject;
		}
		
		/// <summary>
		/// parent must be non-null. The new child is named name, not path, so a later call finds it
		/// only when path matches that name.
		/// </summary>
		public static GameObject FindOrNew(string name, string path, GameObject parent)
		{
			GameObject gameObject = null;

			if (parent.transform.Find(path) == null)
			{
				gameObject = new GameObject(name);
				gameObject.transform.parent = parent.transform;
			}
			else
			{
				gameObject = parent.transform.Find(path).gameObject;
			}
			
			return gameObject;
		}
		
		public static GameObject FindOrNew(string name)
		{
			return FindOrNew(name, null);
		}
	}
}
