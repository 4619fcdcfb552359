// Stand-in for the engine's event system: keeps the current one and the selected object; no input is routed (not the engine; lets the scripts run here)
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set { systems.Remove(value); if (value != null) systems.Insert(0, value); }
        }

        public GameObject firstSelectedGameObject;
        GameObject selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }
    }
}
