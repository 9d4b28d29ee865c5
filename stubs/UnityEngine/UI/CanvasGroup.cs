// Stand-in for Unity's CanvasGroup and RectTransformUtility. A CanvasGroup's alpha (0..1) fades,
// and its interactable flag gates, every UI element under it; RectTransformUtility tests a screen
// point against a RectTransform's plain rectangle.
namespace UnityEngine {
    public sealed class CanvasGroup : Behaviour {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }

        // Whether no enabled group on the object or above it has faded it out (alpha 0).
        internal static bool visible(Transform t) => !any(t, g => g.m_Alpha <= 0f);
        // Whether no enabled group on the object or above it turns interaction off.
        internal static bool allowsInteraction(Transform t) => !any(t, g => !g.m_Interactable);

        static bool any(Transform t, System.Func<CanvasGroup, bool> test) {
            for (; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is CanvasGroup g && !g.destroyed && g.enabled && test(g)) return true;
            return false;
        }
    }

    public static class RectTransformUtility {
        // The rectangle is centred on the sum of the anchored positions from the object up through
        // its RectTransform parents (screen pixels), sized by sizeDelta times the world scale. The
        // camera is not used: every canvas is taken as a screen-space overlay.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
            if (rect == null) return false;
            float cx = 0f, cy = 0f;
            for (Transform t = rect; t is RectTransform r; t = t.parent) { cx += r.anchoredPosition.x; cy += r.anchoredPosition.y; }
            Vector3 scale = rect.lossyScale;
            float halfW = Mathf.Abs(rect.sizeDelta.x * scale.x) / 2f, halfH = Mathf.Abs(rect.sizeDelta.y * scale.y) / 2f;
            return Mathf.Abs(screenPoint.x - cx) <= halfW && Mathf.Abs(screenPoint.y - cy) <= halfH;
        }
    }
}
