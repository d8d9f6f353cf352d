using System;

namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Property Base Interface of an Property. Contains some method to access and compare
    /// Properties withouth having reflective ways to access the underlying class.
    /// </summary>
    public interface IProperty : IPropertyValueAccessor
    {
        /// <summary>
        /// Checks if the last value of the current property was committed before being invoked
        /// and saved as PropertyValueRecord.
        /// </summary>
        /// <returns>True if Property has uncommitted changes.</returns>
        bool HasUncommittedChanges();

        /// <summary>
        /// Attaches something to the ValueChanged Event, ValueChanged Events might happen due to a
        /// change, to a new loaded property or similar.
        /// ValueChangedArgs provide the new value, the old and the original value - the last two values
        /// are most often equal but not always.
        /// </summary>
        event PropertyChangedHandler ValueChanged;

        /// <summary>
        /// The respective Property MetaUID, worth to mention here!
        /// </summary>
        System.Guid MetaUID { get; }

        /// <summary>
        /// Short description of Property represented as String for comparisons and Dictionarys,
        /// mainly for storing and implicit tracking.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// When a Property is manipulated in InitMode you will be able to set an arbitrary value
        /// which will not asked for Validation (but for Timestamp and Login) and will get no PropertyValueRecord.
        /// This method is for calling up the actual values, and committing all and only the manipulated values.
        /// </summary>
        /// <returns>True if Values have been closed without errors. False if no values have been
        /// manipulated or something else has failed.</returns>
        bool CloseInitMode();

        /// <summary>
        /// Gets if the object is currently manipulated by InitModeActive, 
        /// some actions may be restricted by this.
        /// </summary>
        /// <remarks>Property is not set by OpenInitMode and CloseInitMode methods.</remarks>
        bool InitModeActive { get; }

        /// <summary>
        /// Opens an manipulation for the specified Property without committing data to or asking
        /// action feedback from service.
        /// </summary>
        /// <returns>True if opening is done successfull, False if a problem occured.</returns>
        bool OpenInitMode();

        /// <summary>
        /// A method for waking up the property again after a CloseInitValues showed, that there
        /// was not data manipulated. 
        /// </summary>
        bool ResetValues();

        bool DeleteValues();

        DateTime? ValidationTS { get; set; }
        Guid? ValidationLogin { get; set; }

        string DisplayValue { get; }

        /// <summary>
        /// Read the DisplayValue normally but put yourSelf in 
        /// </summary>
        /// <param name="displayValue"></param>
        /// <returns></returns>
        string GetDisplayValue(string displayValue);

        /// <summary>
        /// Defines if the Property is a preload Property, if Property is preload Property then
        /// it is ensured that the Property is part of the next loaded Message without doing
        /// additional requests.
        /// 
        /// If it is invalid, a standard behaviour is determined. Most propertytypes but not all
        /// are defined as preloadable.
        /// </summary>
        bool? IsPreloadProperty { get; set; }

        /// <summary>
        /// Somehow backwards compatible access to value of property. The new intelligence allows
        /// more complex possibilities, even ranges can be expressed.
        /// </summary>
        object GenericValue { get; }

        /// <summary>
        /// Copies the value of another Property into this instance.
        /// </summary>
        /// <param name="p">The other property</param>
        void CopyValueFrom(IProperty p);

        /// <summary>
        /// ValueDefinitionUtil.LogicEquals treats null here like ValueDefinition.Default, and
        /// ValueDefinitionUtil.From returns null for undefined codes.
        /// </summary>
        ValueDefinition? ValueDefinition { get; set; }

        /// <summary>
        /// Query to search hierarchy.
        /// </summary>
        Guid? FilterQuery { get; set; }
    }
}
