using System;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Beschreibung einer Klasseneigenschaft
    /// </summary>
    public class BasePropertyDescriptor : MainPropertyDescriptor, IBasePropertyDescriptor
    {
        /// <summary>
        /// Maximale Länge eines Strings
        /// </summary>
        public virtual int MaxStringLength
        {
            get;
            set;
        }

        /// <summary>
        /// Beschreibung der Eigenschaft
        /// </summary>
        public virtual string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Wert der Property
        /// </summary>
        public virtual Object Value
        {
            get;
            set;
        }

        public virtual bool IsNull
        {
            get;
            set;
        }

        /// <summary>
        /// Der Typ der Property (MultiReference, Reference etc.)
        /// </summary>
        public virtual PropertyTypes PropertyType
        {
            get;
            set;
        }

        /// <summary>
        ///Der Index-Typ (minimum, maximum, many)
        /// </summary>
        public virtual PropertyIndexTypes IndexType
        {
            get;
            set;
        }


        /// <summary>
        /// Zeigt an, ob die Änderung geloggt werden soll
        /// </summary>
        public virtual bool LogChangedValue
        {
            get;
            set;
        }

        /// <summary>
        /// gibt den Wert, den die Property vor der Änderung hatte, zurück
        /// </summary>
        public virtual Object PreviousValue
        {
            get;
            set;
        }



        /// <summary>
        /// Zeitstempel mit den die Property das zuletzt in der DB abgelegt wurde
        /// </summary>
        public DateTime? ChangeLogTS { get; internal set; }

        /// <summary>
        /// Zeitstempel mit den die Property im Logsystem verifiziert wurde
        /// </summary>
        public DateTime? ChangeLogValidationTS { get; internal set; }

        /// <summary>
        /// Login der zuletzt die Property validiert/ein Änderung im Logsystem bestätigt hat
        /// </summary>
        public Guid? ChangeLogValidationLogin { get; internal set; }

        /// <summary>
        /// erzeugt eine Beschreibung, die von der Metaklasse in die Klassenpropertis übernommen wird.
        /// wird verwendet, wenn der PropertyIndexType "No_Index" ist
        /// </summary>
        /// <param name="name">der Propertyname</param>
        /// <param name="description">eine kurze Beschreibung</param>
        /// <param name="value">der Inhalt der Property</param>
        /// <param name="isNull">gibt true zurück, wenn die Property null ist</param>
        /// <param name="propType">Der Typ der Theoriely eigentlich abgeleitet werden könnte</param>
        /// <param name="indexType">der Typ des Index einer Property: noIndex, 2D, 3D ...</param>
        public BasePropertyDescriptor(string name, string description, Object value, bool isNull, PropertyTypes propType, PropertyIndexTypes indexType)
            : base(name)
        {
            // Name is also passed to the base constructor; setting it again gives the same result.
            Name = name;
            Description = description;
            Value = value;
            IsNull = isNull;
            PropertyType = propType;
            IndexType = indexType;
        }

        /// <summary>
        /// erzeugt eine Beschreibung, die von der Metaklasse in die Klassenpropertis übernommen wird.
        /// wird verwendet, wenn der PropertyIndexType "No_Index" ist
        /// </summary>
        /// <param name="name">der Propertyname</param>
        /// <param name="index">der Index</param>
        /// <param name="description">eine kurze Beschreibung</param>
        /// <param name="value">der Inhalt der Property</param>
        /// <param name="isNull">gibt true zurück, wenn die Property null ist</param>
        /// <param name="propType">Der Typ der Theoriely eigentlich abgeleitet werden könnte</param>
        /// <param name="indexType">der Typ des Index einer Property: noIndex, 2D, 3D ...</param>
        /// 
        public BasePropertyDescriptor(string name, int index, string description, Object value, bool isNull, PropertyTypes propType, PropertyIndexTypes indexType)
            : base(name, index)
        {
            // This overload keeps the name and index from the base constructor.
            Description = description;
            Value = value;
            IsNull = isNull;
            PropertyType = propType;
            IndexType = indexType;
        }
    }


}
