/*
 * Shows a wound count as icons. Each child Image under a WoundsPanel transform is drawn fully
 * opaque when its index is below the target's wounds, and at 40% alpha otherwise. In Awake an
 * unassigned target falls back to the Woundable on the GameObject named Player.
 */
using Framework.Entities;
using Framework.Extensions;
using Project.Actors;
using UnityEngine;

namespace Project.View
{
    public class WoundsDisplay : CoreBehaviour
    {
        public Woundable target;
        private Transform woundsPanel;

        protected override void InnerAwake()
        {
            if (target == null)
            {
                target = GameObject.Find("Player").GetComponent<Woundable>();
            }

            woundsPanel = transform.RecursivelyFindChild("WoundsPanel");
        }

        protected override void InnerUpdate()
        {
            for (int i = 0; i < woundsPanel.childCount; i++)
            {
                var image = woundsPanel.GetChild(i).GetComponent<UnityEngine.UI.Image>();
                // With wounds = 2, children 0 and 1 are drawn opaque and every later child is
                // dimmed.
                if (target.wounds > i)
                {
                    image.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    image.color = new Color(1, 1, 1, 0.4f);
                }
            }
        }
    }
}
