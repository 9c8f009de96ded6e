// Stand-in for Unity's UI package (UnityEngine.UI), which no registry serves: a Text's text and an
// Image's fill, which the host shows; nothing is drawn.
using System;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0f, 1f); }
		}
	}
}
