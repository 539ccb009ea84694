/*
 * Exposes validation and busy state to bindings. IsValid and Error are computed from the shared
 * errors list. Changes to IsBusy raise both PropertyChanged and IsBusyChanged, and
 * OnPropertyChanged is the single path for property notifications.
 */
using SOLRIFEN;
using Model.Print;
using PortableTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeRex.Printers.BusinessLogic
{
    public partial class PrintBusinessLogic
    {
        #region IValidatablePrintViewModel

        public event EventHandler IsValidChanged;

        public bool IsValid
        {
            get { return this.errors.Count == 0; }
        }

        protected List<string> Errors
        {
            get { return this.errors; }
        }

        public virtual string Error
        {
            get
            {
                // Each error goes on its own line. With errors A and B this gives A, a line break,
                // then B, and Trim removes the final break.
                return this.errors.Aggregate(new StringBuilder(), (b, s) => b.AppendLine(s)).ToString().Trim();
            }
        }

        /// <summary>
        /// Only raises notifications for the three members, so bindings re-read them after the
        /// errors list has been changed elsewhere.
        /// </summary>
        protected virtual void Validate()
        {
            this.OnPropertyChanged("IsValid");
            this.OnPropertyChanged(nameof(this.Errors));
            this.OnPropertyChanged(nameof(this.Error));
        }
        #endregion

        #region ISupportBusyViewModel
        public event EventHandler IsBusyChanged;

        public bool IsBusy
        {
            get { return _isBusy; }

            set
            {
                // Returning early on an unchanged value means both notifications fire only on a
                // real transition.
                if (_isBusy == value) return;

                _isBusy = value;

                this.OnPropertyChanged("IsBusy");
                this.OnIsBusyChanged();
            }
        }

        #endregion

        #region IPropertyChanged

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
