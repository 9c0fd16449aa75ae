/*
 * Gives each analytics wrapper one shared surface: setup through Init and GetStatus, user
 * properties, a session start, and event overloads taking a name plus up to four strings or a
 * property dictionary. A subclass overrides only the calls its network supports; calls it leaves
 * alone are accepted and dropped.
 */
using System.Collections.Generic;

namespace Dordevel
{
    /// <summary>
    /// Base of the analytics wrappers; every member does nothing until a wrapper overrides it.
    /// A wrapper that sets no type (DordevelAnalytics) is of type Dordevel.
    /// </summary>
    public abstract class AbstractAnalytics
    {
        /// <summary>
        /// The initializer runs before a subclass constructor body, so DummyAnalytics can replace
        /// this with Dummy.
        /// </summary>
        public AnalyticsNetwork type { get; protected set; } = AnalyticsNetwork.Dordevel;

        /// <summary>
        /// Nothing here ever sets this, so it stays false unless a subclass sets it.
        /// </summary>
        public bool isInited { get; protected set; }

        public virtual void Init()
        {
        }

        public virtual void GetStatus()
        {
        }

        public virtual void SetUserProperties(Dictionary<string, object> dict)
        {
        }

        public virtual void SessionStart(Dictionary<string, object> dict)
        {
        }

        public virtual void SendEvent(string p1)
        {
        }

        public virtual void SendEvent(string p1, Dictionary<string, object> properties)
        {
        }

        public virtual void SendEvent(string p1, string p2)
        {
        }

        public virtual void SendEvent(string p1, string p2, string p3)
        {
        }

        public virtual void SendEvent(string p1, string p2, string p3, string p4)
        {
        }

        public virtual void SendEvent(string p1, string p2, string p3, string p4, string p5)
        {
        }

        /// <summary>
        /// Lets a wrapper locate a scene component through Unity's lookup, which returns null when
        /// none is loaded.
        /// </summary>
        protected static T FindObjectOfType<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
