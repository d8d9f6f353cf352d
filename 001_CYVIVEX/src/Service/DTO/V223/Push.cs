/*
 * Defines serializable push messages and the criteria that decide whether a set of push parameters
 * meets a condition. A criterion first picks, through SuitAbleCompareCriterion, the parameters it
 * can judge, then tests each one with FullfilledBy, and the collection overload joins these
 * results with a logical AND. TypedPushCriterion supplies FullfilledBy by comparing its Data with
 * the Value of a TypedPushParameter of the same type argument. PushDTO gives each push message a
 * Guid identity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// The KnownType and XmlInclude lists name the concrete criteria so that both DataContract and
    /// XmlSerializer can write and read them where the abstract base type is declared.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(SatelliteCriterion))]
    [KnownType(typeof(LoginCriterion))]
    [KnownType(typeof(GeoRadiusCriterion))]
    [KnownType(typeof(GeoFenceCriterion))]
    [KnownType(typeof(SequentialCriterion))]
    [KnownType(typeof(ApplicationCriterion))]
    [KnownType(typeof(ContextCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(SatelliteCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(LoginCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(GeoRadiusCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(GeoFenceCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(SequentialCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(ApplicationCriterion))]
    [System.Xml.Serialization.XmlInclude(typeof(ContextCriterion))]
    public abstract class PushCriterion
    {
        /// <summary>
        /// Selects which parameters this criterion can judge; the collection overload of
        /// FullfilledBy tests only the parameters that pass this filter.
        /// </summary>
        internal abstract bool SuitAbleCompareCriterion(PushParameter parameter);
        internal abstract bool FullfilledBy(PushParameter parameterToCompare);

        /// <summary>
        /// Worked case: for parameters A (suitable, fulfilled), B (not suitable) and C (suitable,
        /// not fulfilled), B is skipped and the result is true AND false, so false.
        /// </summary>
        internal virtual bool FullfilledBy(IEnumerable<PushParameter> parametersToCompare)
        {
            bool result = true;
            bool containedSuitableCriterion = false;
            if (parametersToCompare != null)
            {
                foreach (PushParameter parameter in parametersToCompare)
                {
                    if (SuitAbleCompareCriterion(parameter))
                    {
                        containedSuitableCriterion = true;
                        // Because &= does not short-circuit, FullfilledBy still runs for every
                        // suitable parameter after the first failure.
                        result &= FullfilledBy(parameter);
                    }
                }
            }

            // A null list, an empty list, or a list with no suitable parameter gives false, even
            // though result itself stays true.
            return result && containedSuitableCriterion;
        }

        /// <summary>
        /// Defaults to true; derived criteria may override it.
        /// </summary>
        internal virtual bool IsWellDefined
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// The lists of subtypes, one of them from the V243 namespace, let both serializers handle push
    /// messages declared as the abstract PushDTO.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(UpdateContentHierarchy))]
    [KnownType(typeof(UpdateMetaDefinitions))]
    [KnownType(typeof(UpdateDeviceStatus))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V243.PopUpText))]
    [System.Xml.Serialization.XmlInclude(typeof(UpdateContentHierarchy))]
    [System.Xml.Serialization.XmlInclude(typeof(UpdateMetaDefinitions))]
    [System.Xml.Serialization.XmlInclude(typeof(UpdateDeviceStatus))]
    [System.Xml.Serialization.XmlInclude(typeof(CYVIVEX.Service.DTO.V243.PopUpText))]
    public abstract class PushDTO
    {
        /// <summary>
        /// Each construction through a constructor assigns a fresh Guid, and the PushID setter can
        /// replace it.
        /// </summary>
        private Guid m_ID = Guid.NewGuid();

        [DataMember()]
        public virtual Guid PushID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

    }

    [Serializable]
    [DataContract]
    public abstract class TypedPushCriterion<T> : PushCriterion
    {
        public TypedPushCriterion(T data)
        {
            Data = data;
        }

        /// <summary>
        /// A match needs a TypedPushParameter with exactly the type argument T; any other parameter
        /// type, or null, gives false.
        /// </summary>
        internal override bool FullfilledBy(PushParameter paramterToCompare)
        {
            if (paramterToCompare != null && paramterToCompare is TypedPushParameter<T>)
            {
                if (Data != null)
                {
                    if (((TypedPushParameter<T>)paramterToCompare).Value != null)
                    {
                        return Data.Equals(((TypedPushParameter<T>)paramterToCompare).Value);
                    }
                    return false;
                }
                // A null Data works as a wildcard that accepts any typed parameter of this type,
                // including one whose Value is null.
                return true;
            }

            return false;
        }

        [DataMember()]
        public virtual T Data
        {
            get;
            set;
        }
    }


}
