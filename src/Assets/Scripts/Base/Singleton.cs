/*
 * The first read of Instance creates one TInstance through Activator, which needs a public
 * parameterless constructor, and later reads return that same object.
 */
namespace jalriNor.Cs
{
    public class Singleton<TInstance> where TInstance : Singleton<TInstance>
    {
        private static TInstance sInstance;

        public static TInstance Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = System.Activator.CreateInstance(typeof(TInstance)) as TInstance;

                return sInstance;
            }
        }
    }
}
