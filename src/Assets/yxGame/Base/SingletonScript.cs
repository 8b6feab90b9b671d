/*
 * Gives each MonoBehaviour type a single instance. Instance finds a GameObject named "_" plus the
 * type name and creates the object or component when it is missing. Awake registers the first
 * instance and removes later duplicates.
 */
using UnityEngine;

namespace jalriNor.Unity
{
	public class SingletonScript< TInstance > : MonoBehaviour where TInstance : SingletonScript<TInstance>
	{
		private static TInstance sInstance;
		
		public static TInstance Instance
		{
			get
			{
				if (sInstance == null)
				{
					GameObject gameObject = GameObject.Find("_" + typeof(TInstance).Name);
					if (gameObject == null)
					{
						gameObject = new GameObject("_" + typeof(TInstance).Name);
					}
					TInstance instance = gameObject.GetComponent<TInstance>();
					if (instance == null)
					{
						instance = gameObject.AddComponent<TInstance>();
					}

					sInstance = instance;
					
					return instance;
				}
				
				return sInstance;
			}
		}

		public bool IsDontDestroy = false;
		/// <summary>
		/// When true, a duplicate destroys its whole GameObject; otherwise it removes only this
		/// component.
		/// </summary>
		public bool IsDestroyGameObject = false;

		public virtual void Awake()
		{
			// Instance may already have stored this component, so a match counts as registration,
			// not as a duplicate.
			if (sInstance == null || sInstance == this)
			{
				sInstance = this as TInstance;
			}
			else if(IsDestroyGameObject)
			{
				Destroy(gameObject);
			}
			else
			{
				Destroy(this);
			}

			if (IsDontDestroy)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
	}
}
