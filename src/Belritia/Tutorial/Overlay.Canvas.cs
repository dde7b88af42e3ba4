using UnityEngine;

namespace Belritia.Tutorial {
    public partial class Overlay {

        /// <summary>
        /// The nearest Canvas above the overlay, or null when it is not under one.
        /// </summary>
        void GetParentCanvas(out Canvas parentCanvas) {
            parentCanvas = GetComponentInParent<Canvas>();
        }
    }
}
