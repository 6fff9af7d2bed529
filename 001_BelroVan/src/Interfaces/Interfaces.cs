/*
 * Small service contracts for update checks, closing the app, device details and one-time
 * initialisation. Also defines a validation pair: a value holding a list of rules and the errors
 * they produce.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BelroVan.Interfaces
{
    public interface ICheckForUpdate
    {
        Task<bool> appNeedsUpdate();
    }

    public interface ICloseApplication
    {
        void closeApplication();
    }

    public interface IDeviceInfo
    {
        float StatusBarHeight { get; }
        MiveNex.Platform DevicePlatform { get; }
    }

    public interface IGlobalInitializer
    {
        void init();
    }

    /// <summary>
    /// Extending INotifyPropertyChanged means every implementer also exposes a PropertyChanged
    /// event. Validate returns a bool, and IsValid and Errors can be set as well.
    /// </summary>
    public interface IValidatable<T> : INotifyPropertyChanged
    {
        List<IValidationRule<T>> Validations { get; }
        List<string> Errors { get; set; }
        bool Validate();
        bool IsValid { get; set; }
    }

    /// <summary>
    /// Check tests one value of type T. ValidationMessage is the text stored alongside that rule.
    /// </summary>
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}
