/*
 * A clickable GUI element that shrinks and swaps to a pressed sprite while held, then restores
 * both on release, and on each click plays a sound and can activate a menu. With rapid fire on,
 * pressing clicks at once, and holding past a half-second delay makes the per-frame update click
 * again at a set interval. Calls to Click() without the rapid-fire flag then still play the sound
 * and open the menu but skip the base click. AwakeComponent stores the original scale and renderer
 * that the press handlers later rely on.
 */
namespace AwesomeEngine.Gui.Components
{
    using UnityEngine;

    using Audio;

    using Core.Managers;

    using Menu;

    [RequireComponent(typeof(BoxCollider))]
    public class Button : GuiComponent
    {
        #region Variables

        /// <summary>
        /// Seconds a press must be held before repeated clicks begin.
        /// </summary>
        private const float RapidFireDelay = 0.5f;

        public bool AnimateSize = true;

        /// <summary>
        /// Multiplied per axis with the original scale, so a button at (2, 2, 1) shows at (1.8,
        /// 1.8, 0.9) while pressed.
        /// </summary>
        private readonly Vector3 pressDownScale = new Vector3(0.9f, 0.9f, 0.9f);

        public Menu menuEnable;

        public AudioClip clickSound;

        public bool RapidFireWhenHeld = false;
        private float rapidFireInterval = 0.25f;

        private float currentHeldDownTime = 0.0f;
        private float currentRapidFireTime = 0.0f;
        private bool rapidFireActive = false;

        public Sprite spriteIdle;
        public Sprite spritePressed;

        private Vector3 originalScale;
        private SpriteRenderer spriteRenderer;

        #endregion

        #region Mutators
		
		public float RapidFireInterval
		{
			get { return rapidFireInterval; }
			set { rapidFireInterval = value; }
		}

        #endregion

        #region Generic

        protected override void AwakeComponent()
        {
            // Kept so PressUp can restore the exact scale after the pressed scale.
            this.originalScale = this.transform.localScale;
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
            if (this.spriteIdle)
            {
                this.spriteRenderer.sprite = spriteIdle;
            }
        }

        protected override void UpdateComponent()
        {
            base.UpdateComponent();

            if (RapidFireWhenHeld)
            {
                UpdateRapidFire();
            }
        }

        #endregion

        #region Logic

        private void UpdateRapidFire()
        {
            if (this.IsDown)
            {
                if (!rapidFireActive)
                {
                    currentHeldDownTime += Time.deltaTime;
                    if (currentHeldDownTime > RapidFireDelay)
                    {
                        rapidFireActive = true;
                        // Starting at the full interval makes the first repeat fire on the next
                        // frame; with the default 0.25, a hold clicks at press, again just after
                        // 0.5 seconds, then about every 0.25 seconds.
                        currentRapidFireTime = rapidFireInterval;
                    }
                }
            }
            else
            {
                // Releasing resets the delay timer and active state, so each new hold waits the
                // full delay again.
                currentHeldDownTime = 0.0f;
                rapidFireActive = false;
            }

            if (rapidFireActive)
            {
                currentRapidFireTime += Time.deltaTime;
                if (currentRapidFireTime > rapidFireInterval)
                {
                    Click(true);
                    // Resetting to zero drops leftover frame time, so actual spacing runs slightly
                    // over the interval.
                    currentRapidFireTime = 0.0f;
                }
            }
        }

        #endregion

        #region Input Handling

        public override void PressDown(Vector3 position)
        {
            if (this.AnimateSize)
            {
                transform.localScale = Vector3.Scale(this.originalScale, this.pressDownScale);
            }

            if (this.spritePressed)
            {
                this.spriteRenderer.sprite = this.spritePressed;
            }
            
            base.PressDown(position);

            if (RapidFireWhenHeld)
            {
                // Rapid-fire buttons click immediately on press instead of waiting for release.
                Click(true);
            }
        }

        public override void PressUp(Vector3 position)
        {
            if (this.AnimateSize)
            {
                transform.localScale = this.originalScale;
            }

            if (this.spriteIdle)
            {
                this.spriteRenderer.sprite = this.spriteIdle;
            }

            base.PressUp(position);
        }

        public override void Click()
        {
            Click(false);
        }

        public void Click(bool isRapidFireClick)
        {
            // Only flagged clicks reach the base when rapid fire is on.
            if (!RapidFireWhenHeld || isRapidFireClick)
            {
                base.Click();
            }

            AudioManager am = Manager<AudioManager>.Instance;
            // Falls back to the manager's shared button sound when no clip is assigned.
            am.Play(this.clickSound ? this.clickSound : am.soundButton);

            if (this.menuEnable)
            {
                Manager<MenuManager>.Instance.ActivateMenu(menuEnable, true);
            }
        }

        #endregion
    }
}
