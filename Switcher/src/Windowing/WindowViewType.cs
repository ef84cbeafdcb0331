/*
 * Describes a WindowView subclass and creates instances of it by reflection. The constructor
 * checks the type and caches its public (WindowSession, AnimationGroup) constructor, so CreateView
 * can build views without repeating the lookup; types lacking that constructor are rejected up
 * front.
 */
using System;
using System.Reflection;
using Switcher.Animation;

namespace Switcher.Windowing
{
    public class WindowViewType
    {
        private readonly Type _type;
        private readonly ConstructorInfo _ctor;

        public WindowViewType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // IsSubclassOf is false for WindowView itself, so only derived types pass.
            if (!type.IsSubclassOf(typeof(WindowView)))
            {
                throw new ArgumentException("type");
            }

            _type = type;
            _ctor = type.GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public, null,
                    new Type[] { typeof(WindowSession), typeof(AnimationGroup) },
                    null
                  );
            
            if (_ctor == null)
            {
                throw new ArgumentException("T");
            }
        }

        public WindowView CreateView(WindowSession session, AnimationGroup animation)
        {
            // Exceptions thrown by the view constructor arrive wrapped in
            // TargetInvocationException.
            return (WindowView)_ctor.Invoke(new object[] { session, animation });
        }

        public Type ViewType
        {
            get { return _type; }
        }
    }
}
