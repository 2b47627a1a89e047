// Stand-in for UnityEngine.UI's Toggle and ToggleGroup (a click flips isOn; a group keeps one on).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool m_IsOn;
        private ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value || (!value && m_Group != null && m_Group.KeepsOn(this)))
                {
                    return;
                }
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                OnDisable();
                m_Group = value;
                if (isActiveAndEnabled)
                {
                    OnEnable();
                }
            }
        }

        // An enabled toggle belongs to its group; one that is on turns the others off.
        protected virtual void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.m_Toggles.Add(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.m_Toggles.Remove(this);
            }
        }

        /// <summary>
        /// Any button flips it here; Unity's Toggle reacts only to the left button, and only when
        /// interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            isOn = !isOn;
        }
    }

    /// <summary>
    /// Has no allowSwitchOff: the last toggle on always stays on, as in Unity when allowSwitchOff
    /// is false.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();

        public IEnumerable<Toggle> ActiveToggles()
        {
            return m_Toggles.Where(t => t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }

        // The last toggle on in the group stays on.
        internal bool KeepsOn(Toggle toggle)
        {
            return m_Toggles.Contains(toggle) && !m_Toggles.Exists(t => t != toggle && t.isOn);
        }
    }
}
