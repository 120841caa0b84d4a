/*
 * Drives a single shared dialog object whose parts come from the scene or are built on demand.
 * Each public Show method prepares the optional input line, toggle or choice list, then calls
 * Open, which stores one pending answer action and picks the buttons from the mode. A click runs
 * Answer, which hides the dialog and clears the pending action before calling it, so each Show is
 * answered at most once, and a later Show or CloseCurrentModal drops an earlier one unanswered.
 * Task callbacks are started without being awaited, and only their failures are logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.UI.Dialogs
{
    using MonoBehaviour = UnityEngine.MonoBehaviour;
    using Text = UnityEngine.UI.Text;
    using Debug = UnityEngine.Debug;

    /// <summary>
    /// The one dialog over the program: a header, a body, an optional input line, toggle or list
    /// of choices, and up to two buttons. A button closes the dialog and answers the callback of
    /// the Show call that opened it. A new Show replaces the dialog on screen.
    /// </summary>
    public class ModalDialog : MonoBehaviour
    {
        /// <summary>
        /// What the dialog asks for. The two spellings of each kind (OK/OKOnly/ACK, YesNo/YES_NO)
        /// behave alike.
        /// </summary>
        public enum Mode
        {
            OK = 0,
            OKOnly,
            ACK,
            /// <summary>
            /// WARNING, Debugging and History fall into Open's default case together with the OK
            /// kinds, which gives a single OK button.
            /// </summary>
            WARNING,
            Debugging,
            History,
            OKCancel,
            InputOKCancel,
            YesNo,
            YES_NO,
            /// <summary>
            /// In this class AlwaysOnTop acts exactly like YesNo, with Yes/No buttons and Yes/No
            /// answers.
            /// </summary>
            AlwaysOnTop,
            /// <summary>
            /// LOADING shows no buttons, so only CloseCurrentModal or another Show takes it down.
            /// </summary>
            LOADING
        }

        /// <summary>
        /// The button pressed. The upper-case names are the same answers.
        /// </summary>
        public enum Response
        {
            Confirm = 0,
            Cancel,
            Yes,
            No,
            /// <summary>
            /// The aliases share their values with the mixed-case names, so no comparison or switch
            /// can tell CANCEL from Cancel.
            /// </summary>
            CANCEL = Cancel,
            YES = Yes,
            NO = No
        }

        public delegate void ModalCallback(Response response);
        public delegate void ModalInputCallback(Response response, string input);
        public delegate void ModalInputToggleCallback(Response response, string input, bool toggled);
        /// <summary>
        /// selectedIndex is the dialog's SelectedIndex at the moment a button is pressed, and it is
        /// not checked against the number of choices.
        /// </summary>
        public delegate void ModalDropdownCallback(Response response, int selectedIndex);

        /// <summary>
        /// Set by Awake for the first component to wake, or by Instance when none exists; it is
        /// cleared only when that same component is destroyed.
        /// </summary>
        private static ModalDialog instance;

        [SerializeField]
        private Text headerText;

        [SerializeField]
        private Text bodyText;

        [SerializeField]
        private InputField inputField;

        [SerializeField]
        private Toggle toggle;

        /// <summary>
        /// Not serialized: EnsureView takes it from the toggle's child Text or makes a new one, as
        /// it does for both button labels.
        /// </summary>
        private Text toggleText;

        [SerializeField]
        private Text choicesText;

        [SerializeField]
        private Button confirmButton;

        private Text confirmButtonText;

        [SerializeField]
        private Button cancelButton;

        private Text cancelButtonText;

        /// <summary>
        /// The pending answer of the latest Open; it is null once answered or closed, so any
        /// further click does nothing.
        /// </summary>
        private Action<Response> onAnswer;
        /// <summary>
        /// Kept between Shows only for list dialogs; Open empties it for every other kind.
        /// </summary>
        private List<string> choices = new List<string>();
        /// <summary>
        /// EnsureView runs on every Open, and this flag stops the button listeners from being added
        /// a second time.
        /// </summary>
        private bool wired;

        /// <summary>
        /// The dialog, made on first use.
        /// </summary>
        public static ModalDialog Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject dialogObject = new GameObject("ModalDialog");
                    // AddComponent runs Awake at once on this active object, which already stores
                    // the new component in instance because instance is null.
                    instance = dialogObject.AddComponent<ModalDialog>();
                    instance.EnsureView();
                    // Deactivated after the view is built, so a fresh dialog stays hidden until
                    // Open activates it.
                    dialogObject.SetActive(false);
                }

                return instance;
            }
        }

        /// <summary>
        /// activeSelf checks only the object's own flag, not whether any parent is active.
        /// </summary>
        public static bool IsShowing => instance != null && instance.gameObject.activeSelf;

        public string Header => headerText.text;
        public string Body => bodyText.text;
        public Mode CurrentMode { get; private set; }
        public Button ConfirmButton => confirmButton;
        public Button CancelButton => cancelButton;
        public InputField Input => inputField;
        public Toggle Toggle => toggle;
        public IReadOnlyList<string> Choices => choices;

        /// <summary>
        /// The chosen entry of a list dialog.
        /// </summary>
        public int SelectedIndex { get; set; }

        private void Awake()
        {
            // A second ModalDialog that wakes later leaves instance pointing at the first, so
            // every static Show goes to the first one.
            if (instance == null)
            {
                instance = this;
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Shows a message. The callback, and then asyncCallback, hear the button pressed. A
        /// LOADING dialog has no buttons: it stays (persistent) until CloseCurrentModal.
        /// </summary>
        public static void ShowSimpleModal(
            Mode mode,
            string header,
            string body,
            ModalCallback callback = null,
            Func<Response, Task> asyncCallback = null,
            bool persistent = false)
        {
            Instance.Open(mode, header, body, response =>
            {
                callback?.Invoke(response);
                // The plain callback runs before the task callback starts, so an exception thrown
                // in it stops the task from starting; with no asyncCallback the null task is
                // ignored.
                RunAsync(asyncCallback?.Invoke(response));
            });
        }

        public static void ShowInputModal(
            Mode mode,
            string header,
            string body,
            ModalInputCallback callback,
            Func<Response, string, Task> asyncCallback = null,
            InputField.ContentType contentType = InputField.ContentType.Standard,
            bool hasPassword = false)
        {
            ModalDialog dialog = Instance;
            // Set before Open so the field is masked from the start; hasPassword wins over
            // contentType.
            dialog.inputField.contentType = hasPassword ? InputField.ContentType.Password : contentType;
            dialog.Open(mode, header, body, response =>
            {
                // The text is read when the button is pressed, after Answer has hidden the dialog;
                // the field keeps its text until the next Open that shows the input line.
                string input = dialog.inputField.text;
                callback?.Invoke(response, input);
                RunAsync(asyncCallback?.Invoke(response, input));
            }, showInput: true);
        }

        public static void ShowInputToggleModal(string header, string body, string toggleLabel, ModalInputToggleCallback callback)
        {
            OpenInputToggle(header, body, toggleLabel, (response, input, toggled) =>
            {
                callback?.Invoke(response, input, toggled);
            });
        }

        public static void ShowInputToggleModal(string header, string body, string toggleLabel, Func<Response, string, bool, Task> callback)
        {
            // The task is started and not awaited; RunAsync only logs it if it fails.
            OpenInputToggle(header, body, toggleLabel, (response, input, toggled) =>
            {
                RunAsync(callback?.Invoke(response, input, toggled));
            });
        }

        public static void ShowDropdownModal(
            string header,
            string body,
            IEnumerable<string> options,
            ModalDropdownCallback callback,
            Func<Response, int, Task> asyncCallback = null,
            InputField.ContentType contentType = InputField.ContentType.Standard,
            int selectedIndex = 0)
        {
            ModalDialog dialog = Instance;
            // A null options gives an empty list; Open keeps it because showChoices is true.
            dialog.choices = options?.ToList() ?? new List<string>();
            // Not checked against the options: for example, 5 with three options is passed to the
            // callback as 5 unless something changes it first.
            dialog.SelectedIndex = selectedIndex;
            dialog.Open(Mode.OKCancel, header, body, response =>
            {
                int index = dialog.SelectedIndex;
                callback?.Invoke(response, index);
                RunAsync(asyncCallback?.Invoke(response, index));
            }, showChoices: true);
        }

        /// <summary>
        /// Closes the dialog on screen without answering its callback.
        /// </summary>
        public static void CloseCurrentModal()
        {
            if (instance != null)
            {
                // Clearing onAnswer first means a late click does nothing, and no callback learns
                // that the dialog went away.
                instance.onAnswer = null;
                instance.gameObject.SetActive(false);
            }
        }

        private static void OpenInputToggle(string header, string body, string toggleLabel, Action<Response, string, bool> answer)
        {
            ModalDialog dialog = Instance;
            dialog.inputField.contentType = InputField.ContentType.Standard;
            dialog.toggleText.text = toggleLabel ?? "";
            // The label and the check state are reset on every open, so a toggle never carries its
            // state into the next dialog.
            dialog.toggle.isOn = false;
            dialog.Open(Mode.InputOKCancel, header, body,
                response => answer(response, dialog.inputField.text, dialog.toggle.isOn),
                showInput: true, showToggle: true);
        }

        private void Open(Mode mode, string header, string body, Action<Response> answer,
            bool showInput = false, bool showToggle = false, bool showChoices = false)
        {
            // Rebuilds any missing part, for example on a component placed in a scene whose
            // references were left empty.
            EnsureView();

            CurrentMode = mode;
            onAnswer = answer;
            headerText.text = header ?? "";
            bodyText.text = body ?? "";

            if (showInput)
            {
                // The text is cleared only when the input line is shown, so a hidden field keeps
                // its old text.
                inputField.text = "";
            }
            inputField.gameObject.SetActive(showInput);
            toggle.gameObject.SetActive(showToggle);

            if (!showChoices)
            {
                choices = new List<string>();
            }
            // Lines are numbered from 0 to match SelectedIndex; options A and B give "0: A" and
            // "1: B".
            choicesText.text = string.Join("\n", choices.Select((x, i) => $"{i}: {x}"));
            choicesText.gameObject.SetActive(showChoices);

            switch (mode)
            {
                case Mode.LOADING:
                    SetButtons(null, null);
                    break;
                case Mode.OKCancel:
                case Mode.InputOKCancel:
                    SetButtons("OK", "Cancel");
                    break;
                case Mode.YesNo:
                case Mode.YES_NO:
                case Mode.AlwaysOnTop:
                    SetButtons("Yes", "No");
                    break;
                default:
                    SetButtons("OK", null);
                    break;
            }

            // Activated last, once every part is set; this is what makes IsShowing true.
            gameObject.SetActive(true);
        }

        private void SetButtons(string confirmLabel, string cancelLabel)
        {
            confirmButtonText.text = confirmLabel ?? "";
            cancelButtonText.text = cancelLabel ?? "";
            // A null label hides the button, while an empty string would still show it with no
            // text.
            confirmButton.gameObject.SetActive(confirmLabel != null);
            cancelButton.gameObject.SetActive(cancelLabel != null);
        }

        /// <summary>
        /// The answer a button gives in the dialog's mode.
        /// </summary>
        private Response AnswerFor(bool confirm)
        {
            // Must list the same modes as the Yes/No case in Open, or a Yes/No dialog would answer
            // Confirm or Cancel.
            bool yesNo = CurrentMode == Mode.YesNo || CurrentMode == Mode.YES_NO || CurrentMode == Mode.AlwaysOnTop;
            if (yesNo)
            {
                return confirm ? Response.Yes : Response.No;
            }

            return confirm ? Response.Confirm : Response.Cancel;
        }

        /// <summary>
        /// Closes the dialog, then answers its callback with the button's response.
        /// </summary>
        private void Answer(bool confirm)
        {
            Action<Response> answer = onAnswer;
            onAnswer = null;
            gameObject.SetActive(false);
            // Because the action is taken, cleared and the dialog hidden before the call, a
            // callback that opens another dialog keeps that new dialog on screen with its own
            // pending answer.
            answer?.Invoke(AnswerFor(confirm));
        }

        private static void RunAsync(Task task)
        {
            // OnlyOnFaulted means a successful or canceled task logs nothing; t.Exception is an
            // AggregateException wrapping the callback's error.
            task?.ContinueWith(
                t => Debug.LogException(t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Makes the parts the scene did not give, and wires the buttons once.
        /// </summary>
        private void EnsureView()
        {
            // The != null test uses Unity's overloaded equality, which also treats a destroyed
            // object as null; only a null part gets a new child.
            headerText = headerText != null ? headerText : NewChild<Text>("Header");
            bodyText = bodyText != null ? bodyText : NewChild<Text>("Body");
            inputField = inputField != null ? inputField : NewChild<InputField>("Input");
            toggle = toggle != null ? toggle : NewChild<Toggle>("Toggle");
            // The order matters here: each label line needs its owner, which is made on the line
            // before it.
            toggleText = toggleText != null ? toggleText : LabelOf(toggle);
            choicesText = choicesText != null ? choicesText : NewChild<Text>("Choices");
            confirmButton = confirmButton != null ? confirmButton : NewChild<Button>("ConfirmButton");
            confirmButtonText = confirmButtonText != null ? confirmButtonText : LabelOf(confirmButton);
            cancelButton = cancelButton != null ? cancelButton : NewChild<Button>("CancelButton");
            cancelButtonText = cancelButtonText != null ? cancelButtonText : LabelOf(cancelButton);

            if (!wired)
            {
                wired = true;
                // The listeners go on the buttons present at the first EnsureView, so a button
                // made later would not get them.
                confirmButton.onClick.AddListener(() => Answer(true));
                cancelButton.onClick.AddListener(() => Answer(false));
            }
        }

        /// <summary>
        /// The text on a button or toggle: the one under it, or a new "Text" child.
        /// </summary>
        private Text LabelOf(Component owner)
        {
            // The true argument includes inactive children, so a hidden label is found instead of
            // being made again.
            Text label = owner.GetComponentInChildren<Text>(true);
            return label != null ? label : NewChild<Text>("Text", owner.transform);
        }

        private T NewChild<T>(string childName, Transform parent = null) where T : Component
        {
            GameObject child = new GameObject(childName);
            // With false, the child keeps its local position, rotation and scale rather than
            // keeping its world placement.
            child.transform.SetParent(parent != null ? parent : transform, false);
            return child.AddComponent<T>();
        }
    }
}
