/*
 * Accordion group component that stores how its items transition: instantly, or tweened over
 * transitionDuration seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// RequireComponent makes Unity add the vertical layout, size fitter and toggle group whenever
	/// Accordion is added.
	/// </summary>
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	[RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
	public class Accordion : MonoBehaviour
	{
		[SerializeField]
		private Transition m_Transition =  Transition.Instant;

        [SerializeField] private float m_TransitionDuration = 0.3f;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }

		public enum Transition { Instant, Tween }

	}
}
