using System.Collections.Generic;

namespace Li.OnlineGame
{
    public interface IBaseComponent
    {
        void SetOwner(object obj);
        void OnAttach();
    } // end of interface IBaseComponent

    public class ComponentManager
    {
        private Dictionary<string, IBaseComponent> components = new Dictionary<string, IBaseComponent>();
        public void AddComponent(string name, IBaseComponent component)
        {
            // A repeated name replaces the entry, but the old component's registrations are not
            // undone here.
            components[name] = component;
            // The owner is set before OnAttach, which reads it.
            component.SetOwner(this);
            component.OnAttach();
        } // end of AddComponent
        public IBaseComponent FindComponent(string name)
        {
            IBaseComponent component;
            components.TryGetValue(name, out component);
            return component;
        } // end of FindComponent
    } // end of class ComponentManager
} // end of namespace Li.OnlineGame
