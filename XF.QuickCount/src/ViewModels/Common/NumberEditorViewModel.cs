/*
 * Backs a numeric keypad screen: Init reads positional arguments and creates the commands, key
 * presses append digits or the culture's decimal separator to NumberText, and each edit reparses
 * that text into Number, negated when Negate is set. Saving checks the zero rule, parses the text
 * again, checks the value against MaxValue, then passes it to NumberChangedAction and pops the
 * page through the navigation manager. After Init, NumberText is the state every command edits and
 * Number is recomputed from it by SetNumber. Init must run before any command is used, since the
 * commands are only created there.
 */
using SOLRIFEN.Tools;
using Model.Tools;
using Model.Types.AppConfig;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services.Impl;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using XF.QuickCount.Flags;

namespace XF.QuickCount.ViewModels.Common
{
    public class NumberEditorViewModel : BaseViewModel
    {
        /// <summary>
        /// Navigation manager, used here only to pop this page after a validated value has been
        /// sent.
        /// </summary>
        private ViewModelManagerDefault _nav;

        private string _negativeText;
        private double _number;
        private string _numberText;
        private string _placeholderText;
        private double _maxValue;
        private string _maxValueErrorMessage;
        private NumberConstraints _numberConstraints;
        /// <summary>
        /// When true, every parse of the text is multiplied by -1, so the typed digits stay
        /// positive while Number and the sent value are negative.
        /// </summary>
        private bool _negate;
        private ICommand _saveQtyCommand;

        public string NegativeText
        {
            get { return _negativeText; }
            set
            {
                _negativeText = value;
                OnPropertyChanged();
            }
        }

        public double Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged();
            }
        }

        public string NumberText
        {
            get { return _numberText; }
            set
            {
                _numberText = value;
                OnPropertyChanged();
                // ShowPlaceholder is computed from this text and has no field of its own, so its
                // change is raised here.
                OnPropertyChanged("ShowPlaceholder");
            }
        }

        public string PlaceholderText
        {
            get { return _placeholderText; }
            set
            {
                _placeholderText = value;
                OnPropertyChanged();
                OnPropertyChanged("ShowPlaceholder");
            }
        }

        public bool ShowPlaceholder 
        { 
            get
            {
                return String.IsNullOrWhiteSpace(NumberText);
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to true; while true, any negative MaxValue turns off the upper-bound check in
        /// ValidateNumber.
        /// </summary>
        public bool ByPassNegativeMaxValueValidation { get; set; } = true;

        public string MaxValueErrorMessage
        {
            get { return _maxValueErrorMessage; }
            set
            {
                _maxValueErrorMessage = value;
                OnPropertyChanged();
            }
        }

        public NumberConstraints NumberConstraints
        {
            get { return _numberConstraints; }
            set
            {
                _numberConstraints = value;
                OnPropertyChanged();
                OnPropertyChanged("AllowNegation");
            }
        }

        public bool Negate
        {
            get { return _negate; }
            set
            {
                _negate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read from the current culture on every get; Double.TryParse also uses the current
        /// culture by default, so the separator appended here is the one it reads back.
        /// </summary>
        public string DecimalChar { 
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        public bool AllowNegation
        {
            get
            {
                return NumberConstraints.HasFlag(NumberConstraints.AllowNegation);
            }
        }

        public bool AllowDecimal
        {
            get
            {
                return NumberConstraints.HasFlag(NumberConstraints.AllowDecimal);
            }
        }

        /// <summary>
        /// Looked up in app configuration on each access, with false passed as the default.
        /// </summary>
        public bool IsNumberEditorOkBtnAbove { get => AppConfig.GetConfigValue<bool>("IsNumberEditorOkBtnAbove", ConfigKeyType.Boolean, false); }

        public ICommand SaveQtyCommand
        {
            get { return _saveQtyCommand; }
            set
            {
                _saveQtyCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand EntryChangedCommand { get; set; }  
        public ICommand DecimalChangedCommand { get; set; }  
        public ICommand ClearCommand { get; set; }

        /// <summary>
        /// Invoked with the AllowNegation flag and the signed value once a saved number passes
        /// validation.
        /// </summary>
        public Action<bool, double> NumberChangedAction { get; set; }

        public NumberEditorViewModel(ViewModelManagerDefault nav) : base()
        {
            _nav = nav;
        }

        /// <summary>
        /// At least eight positional arguments are read: negative-label text, placeholder, starting
        /// number boxed as int, maximum as double, error message, constraint flags, callback and
        /// bypass flag.
        /// </summary>
        public override void Init(params object[] args)
        {
            base.Init(args);

            NegativeText = (string)args[0];
            PlaceholderText = ((string)args[1]).IsNullOrWhiteSpace() ? "" : (string)args[1];
            Number = args[2] != null ? (int)args[2] : 0;
            // A start of 0 leaves the text empty, so the placeholder shows instead of "0".
            NumberText = Number == 0 ? "" : Number.ToString();
            // A missing maximum becomes -1, which ValidateNumber treats as no upper limit.
            MaxValue = args[3] != null ? (double)args[3] : -1;
            MaxValueErrorMessage = ((string)args[4]).IsNullOrWhiteSpace() ? "Invalid Number".Translated() : (string)args[4];
            // With no flags given only AllowSendZero is set, so zero can be saved while decimals
            // and negation stay off.
            NumberConstraints = args[5] != null ? (NumberConstraints)args[5] : Flags.NumberConstraints.AllowSendZero;
            NumberChangedAction = (Action<bool, double>)args[6];
            ByPassNegativeMaxValueValidation = args[7] != null ? (bool)args[7] : true;

            EntryChangedCommand = new Command(HandleNumberChanged);
            DecimalChangedCommand = new Command(HandleDecimalChanged);
            SaveQtyCommand = new Command(HandleSaveQty);
            ClearCommand = new Command(HandleClear);
        }

        void HandleNumberChanged(object num)
        {
            AppendTextToTextBoxText(num.ToString());
        }

        void AppendTextToTextBoxText(string appendText)
        {
            // With AllowDecimal and text "0", a second "0" is dropped so "00" never forms; with
            // OnlyNaturalNumbers, a "0" typed into empty text is dropped, so the number cannot
            // start with zero.
            if ((NumberConstraints.HasFlag(NumberConstraints.AllowDecimal) && NumberText == "0" && appendText == "0") ||
                (NumberConstraints.HasFlag(NumberConstraints.OnlyNaturalNumbers) && String.IsNullOrWhiteSpace(NumberText) && appendText == "0"))
            {
                return; //Leading zeros
            }

            NumberText += appendText;
            SetNumber();
        }

        void HandleDecimalChanged()
        {
            // Adds the separator at most once and only when decimals are allowed; empty text first
            // gets "0", so in a "." culture pressing the key gives "0.".
            if (NumberConstraints.HasFlag(NumberConstraints.AllowDecimal) && !NumberText.Contains(DecimalChar))
            {
                if (String.IsNullOrWhiteSpace(NumberText))
                {
                    AppendTextToTextBoxText("0");
                }

                AppendTextToTextBoxText(DecimalChar);
            }
        }

        void HandleClear()
        {
            // Works as backspace: "12.5" becomes "12." and Number is reparsed; empty text is left
            // as it is.
            if (NumberText.Length > 0)
            {
                NumberText = NumberText.Remove(NumberText.Length - 1);
                SetNumber();
            }
        }

        void HandleSaveQty()
        {
            // Number carries the sign from Negate, so with Negate set every nonzero entry is below
            // zero and is sent only when AllowSendZero is set.
            if (NumberConstraints.HasFlag(NumberConstraints.AllowSendZero) || this.Number > 0)
            {
                HandleNumberEntered(NumberText);
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Enter a valid number greater than zero".Translated(), "Error".Translated());
            }
        }

        private void SetNumber()
        {
            // Text that fails to parse, such as the empty string left after clearing, sets Number
            // to 0; "12" with Negate set gives -12.
            var wasParsed = Double.TryParse(NumberText, out var number);
            number *= _negate ? -1 : 1; //Adjust for positive / negative setting
            this.Number = wasParsed ? number : 0;
        }

        void HandleNumberEntered(string text)
        {
            // The text is parsed again instead of reusing Number; text that does not parse sends
            // nothing and leaves the page open.
            var wasParsed = Double.TryParse(text, out var number);
            if (wasParsed)
            {
                number *= _negate ? -1 : 1;
                // The first callback argument is the AllowNegation flag, not the Negate state.
                BroadcastEnteredValue(number, AllowNegation);
            }
        }

        private void BroadcastEnteredValue(double number, bool negate)
        {
            // A failing value keeps the page open for editing; only a passing value invokes the
            // callback and pops navigation.
            if (ValidateNumber(number))
            {
                NumberChangedAction?.Invoke(negate, number);
                _nav.PopNav();
            }
        }

        private bool ValidateNumber(double number)
        {
            // With MaxValue -5 and the bypass on, every number passes; with the bypass off, only
            // exactly -1 skips the check, so -5 rejects anything above -5.
            if (this.ByPassNegativeMaxValueValidation && _maxValue < 0)
                return true;

            if (_maxValue == -1)
                return true;

            if (number > _maxValue)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(_maxValueErrorMessage, "Error".Translated());
            }

            // With max 10, 12 shows the alert and fails; 0 or -3 pass, as HandleSaveQty lets them
            // through only where zero may be sent.
            return number <= _maxValue;
        }
    }
}
