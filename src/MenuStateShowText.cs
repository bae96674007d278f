/*
 * Flashes a message over the in-game panel: the text pops through three scale steps while a
 * coroutine waits, then it fades out. Stop kills the sequence and the coroutine and puts back the
 * scale and color taken in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace QuickGolf
{
    public class MenuStateShowText : MenuState
    {
        Transform TransTxtState { get { return menuHandler.TxtGameState.transform; } }
        Text TxtState { get { return menuHandler.TxtGameState; } }

        Vector3 initScale;
        Color initColor;
        Sequence mySequence;
        /// <summary> The wait before the fade, then the fade itself; Stop ends either. </summary>
        Coroutine fade;

        private string message;

        public MenuStateShowText(MenuHandler menuHandler, string message = null) : base(menuHandler)
        {
            this.message = message;
        }

        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            TxtState.gameObject.SetActive(true);

            initScale = TransTxtState.localScale;
            initColor = TxtState.color;

            TxtState.text = message;
            // The fade leaves alpha at 0, and Stop restores the color seen at Start, which can
            // itself be transparent, so the text is made visible before each showing.
            if (TxtState.color.a == 0f)
                TxtState.color = Tools.SetAlpha(TxtState.color, 1f);

            mySequence = DOTween.Sequence();
            // Scales to 1.2, 0.9, then 2.2 times the starting size over 0.3, 0.3 and 0.4 s; the
            // fade starts at 0.95 s and lasts 0.2 s, so the text is gone at about 1.15 s.
            mySequence.Append(TransTxtState.DOScale(VecScale(initScale, 1.2f), 0.3f));
            mySequence.Append(TransTxtState.DOScale(VecScale(initScale, 0.9f), 0.3f));
            mySequence.Append(TransTxtState.DOScale(VecScale(initScale, 2.2f), 0.4f));

            fade = menuHandler.Async.StartCoroutine(WaitAndDissapear(0.95f));
        }

        IEnumerator WaitAndDissapear(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            fade = menuHandler.Async.StartCoroutine(Tools.ChangeColor(TxtState, Tools.SetAlpha(TxtState.color, 0f), 0.2f));
        }

        public override void Stop()
        {
            mySequence.Kill();
            menuHandler.Async.StopCoroutine(fade);

            menuHandler.PanelInGame.SetActive(false);
            TxtState.gameObject.SetActive(false);

            TransTxtState.localScale = initScale;
            TxtState.color = initColor;
        }

        /// <summary>
        /// Only x and y are scaled; z stays as given.
        /// </summary>
        private Vector3 VecScale(Vector3 inputVector, float scale)
        {
            return new Vector3(inputVector.x * scale, inputVector.y * scale, inputVector.z);
        }
    }

}
