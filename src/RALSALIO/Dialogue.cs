/*
 * A reusable info dialogue with a fluent setup API. Each Set method changes one part and returns
 * the same instance, so calls chain after InstantiateInfoDialogue. PauseScene freezes game time by
 * setting Time.timeScale to 0. Closing from either button restores it to 1, deactivates the
 * dialogue, destroys it after one second and then raises the matching event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALSALIO
{
    public class Dialogue : MonoBehaviour
    {
        public delegate void OnClick();

        public const string PREFAB_FULL_PATH = "InfoDialogue";
        public event OnClick onClickClose;
        public event OnClick onClickOkay;

        public Text       descriptionText;
        public GameObject closeButton;
        public GameObject okayButton;
        public GameObject title;

        public void OnClickedOkay()
        {
            // Closing comes first, so time is already running again when the handler executes.
            closeSelf();

            if (onClickOkay != null)
            {
                onClickOkay();
            }
        }

        public void OnClickedClose()
        {
            closeSelf();

            if (onClickClose != null)
            {
                onClickClose();
            }
        }
        
        public void closeSelf()
        {
            Time.timeScale = 1;
            gameObject.SetActive(false);
            // The dialogue is deactivated at once so it vanishes and stops taking clicks, then
            // destroyed a second later.
            Destroy(gameObject, 1f);
        }

        public Dialogue SetDescription(string description)
        {
            descriptionText.text = description;
            return this;
        }

        public Dialogue SetOnClickOkay(OnClick _onClickOkay)
        {
            if (_onClickOkay != null)
            {
                // Assignment replaces any handler already attached, while a null argument keeps
                // the current one.
                onClickOkay = _onClickOkay;
            }
            return this;
        }

        public Dialogue SetOnClickClose(OnClick _actionClose)
        {
            if (_actionClose != null)
            {
                // As with okay, this replaces the close handler, and null leaves it unchanged.
                onClickClose = _actionClose;
            }
            return this;
        }

        public Dialogue SetTitleActive(bool isActive)
        {
            title.SetActive(isActive);
            return this;
        }

        public Dialogue SetOkayButtonActive(bool isActive)
        {
            okayButton.SetActive(isActive);
            return this;
        }

        public Dialogue SetCloseButtonActive(bool isActive)
        {
            closeButton.SetActive(isActive);
            return this;
        }
        
        public Dialogue PauseScene()
        {
            // Time stays frozen until closeSelf sets it back to 1, which also holds scaled waits
            // and tweens elsewhere.
            Time.timeScale = 0f;
            return this;
        }

        public static Dialogue InstantiateInfoDialogue()
        {
            // The prefab must live at "InfoDialogue" inside a Resources folder and carry a
            // Dialogue component on its root object.
            Dialogue prefab = Resources.Load<GameObject>(PREFAB_FULL_PATH).GetComponent<Dialogue>();
            return Instantiate(prefab, Vector3.zero, Quaternion.identity) as Dialogue;
        }
    }
}
