/*
 * A list item view that sizes itself and its frame from its Initialize parameters and plays its
 * open animation only the first time it is initialized. Rect finds the item's RectTransform on
 * first use and keeps it for later calls.
 */
using UnityEngine;
using UTTools;

namespace CyreLor.UI.FARM
{
    public abstract class ItemFaculty : UIBase, IUIItemView, IUIItemRect, IUIItem
    {
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundClick = -1;

        [SerializeField] private UTView view;
        [SerializeField] private RectTransform frame;
        public abstract UIItemType ItemType { get; }

        /// <summary>
        /// Cleared by the first Initialize call, so later calls on the same item skip the open
        /// animation.
        /// </summary>
        private bool first = true;
        private RectTransform rect;

        public UTView View => view;
        public int ID { get; set; }

        public RectTransform Rect
        {
            get
            {
                if (rect == null)
                {
                    rect = gameObject.GetComponent<RectTransform>();
                }

                return rect;
            }
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public virtual void Initialize(params object[] parameters)
        {
            // The index comes from parameters.Int(). The first Vector2 parameter sets the size,
            // and the frame is then given that same size.
            View.index = parameters.Int();
            rectTransform.sizeDelta = parameters.Get<Vector2>(0);
            frame.sizeDelta = rectTransform.sizeDelta;
            if (first)
            {
                first = false;
                view.PlayAnimation(UIAnimationEvent.Open);
            }
        }
    }
}
