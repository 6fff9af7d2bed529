/*
 * Wraps a value with a list of validation rules and exposes the outcome as bindable properties.
 * Setting Value resets IsValid to true while CleanOnChange is on. Validate runs every rule,
 * gathers the messages of the failing ones into Errors, and sets IsValid from whether any rule
 * failed. Each setter raises PropertyChanged under its own property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BelroVan.Interfaces;

namespace BelroVan.Logic.Validation
{
    public class ValidatableObject<T> : IValidatable<T>, INotifyPropertyChanged
    {

        private T _value;
        private List<string> _errors = new List<string>();
        public bool CleanOnChange { get; set; } = true;

        public List<string> Errors { get => _errors;
            set
            {
                _errors = value;
                NotifyPropertyChanged();
            }
        }

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                // Only IsValid is reset: the Errors list keeps its previous messages until
                // Validate runs again.
                if (CleanOnChange)
                {
                    IsValid = true;
                }

                NotifyPropertyChanged();
            }
        }

        private bool _isValid = true;

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                NotifyPropertyChanged();
            }
        }

        public virtual bool Validate()
        {
            // Empties the current list in place before it is replaced, so anything still holding
            // the old list sees it cleared.
            Errors.Clear();

            IEnumerable<string> errors = Validations.Where(v => !v.Check(Value))
                                                .Select(v => v.ValidationMessage);

            // Assigning through the setter raises PropertyChanged for Errors, and the IsValid
            // assignment below raises it again for IsValid.
            Errors = errors.ToList();
            IsValid = !Errors.Any();

            return IsValid;
        }

        public override string ToString()
        {
            return String.Format("{0}", Value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
