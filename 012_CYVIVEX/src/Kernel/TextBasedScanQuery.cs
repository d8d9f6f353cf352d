using System;


using CYVIVEX.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Scan query whose only criterion is a search text. Derived classes supply the property name,
    /// the criterion GUID and the marker type.
    /// </summary>
    public abstract class TextBasedScanQuery : ScanQuery
    {
        #region Constructors
        public TextBasedScanQuery(): base()
        {
            this.SearchText = null;
        }
        #endregion
        #region Abstract methods

        /// <summary>
        /// Overwrite to return the unique GUID generated for a search text criterion.
        /// </summary>
        /// <returns>The GUID for a search text criterion.</returns>
        protected abstract Guid GetSearchTextCriterionID();

        /// <summary>
        /// Overwrite to return the property name, where the search text should be stored.
        /// </summary>
        /// <returns>The property name to put the search text information.</returns>
        protected abstract String GetSearchTextPropertyName();

        /// <summary>
        /// Gets the ScanMarkerType for which the Query will search.
        /// </summary>
        protected abstract ScanMarkerType GetScanMarkerType();

        #endregion


        #region ScanQuery overrides

        /// <summary>
        /// Stores the search text in <see cref="TagScanQuery.SearchText"/>.
        /// </summary>
        /// <typeparam name="T">The type to set to.</typeparam>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        /// <param name="criterionId">The criterion's GUID</param>
        /// <returns>Returns <see cref="TagScanQuery.TagSearchCriterionID"/>.</returns>

        public override bool SetSearchCriterion<T>(string propertyName, T value, out Guid criterionId)
        {
            criterionId = Guid.Empty;

            // This applies only to string values for the search text property. Any other criterion
            // goes to the base query.
            if (propertyName.Equals(GetSearchTextPropertyName()) && typeof(T).Equals(typeof(String)))
            {
                // The double cast compiles for an unconstrained T. It is safe here because T was
                // just checked to be String.
                SearchText = (String)(Object)value;
                criterionId = GetSearchTextCriterionID();
                return true;
            }

            return base.SetSearchCriterion<T>(propertyName, value, out criterionId);
        }

        /// <summary>
        /// Stores the search text in <see cref="TagScanQuery.SearchText"/> and returns <see cref="TagScanQuery.TagSearchCriterionID"/>.
        /// If <paramref name="searchOperator"/> is not <see cref="QuerySearchItemOperator.Equals"/> or <paramref name="propertyName"/> is not
        /// equal to the search text's property name on this returns Guid.Empty. 
        /// </summary>
        /// <typeparam name="T">Must be of type <see cref="Guid"/></typeparam>
        /// <param name="propertyName">The property name.</param>
        /// <param name="index">The value index if value is a collection, otherwise -1.</param>
        /// <param name="value">The value.</param>
        /// <param name="searchOperator">The search operator.</param>
        /// <param name="logicalAnd">A value indicating whether the search evaluation should use logical AND. Unsupported on TagScanQuery and will be always treaten as "true".</param>
        /// <returns>Returns <see cref="TagScanQuery.TagSearchCriterionID"/> if the <paramref name="searchOperator"/> is <see cref="QuerySearchItemOperator.Equals"/>
        /// and the <paramref name="propertyName"/> equals the search text's property name, otherwise Guid.Empty is returned.</returns>

        public override Guid AddSearchCriterion<T>(string propertyName, int index, T value, QuerySearchItemOperator searchOperator, bool logicalAnd)
        {
            // A search text criterion with any operator other than Equals falls through to the
            // base query and is not stored in SearchText.
            if (searchOperator.Equals(QuerySearchItemOperator.Equals) && 
                propertyName.Equals(GetSearchTextPropertyName()) && typeof(T).Equals(typeof(String)))
            {
                SearchText = (String)(Object)value;
                return GetSearchTextCriterionID();
            }
            return base.AddSearchCriterion(propertyName, index, value, searchOperator, logicalAnd);
        }

        /// <summary>
        /// If <paramref name="value"/> is <see cref="TagScanQuery.TagSearchCriterionID"/> and <paramref name="logicalAnd"/>
        /// is false and <paramref name="searchOperator"/> is not <see cref="QuerySearchItemOperator.Equals"/> throws
        /// <exception cref="NotSupportedException"/>. If <paramref name="value"/> equals <see cref="TagScanQuery.TagSearchCriterionID"/>
        /// returns <see cref="TagScanQuery.TagSearchCriterionID"/>. Else the base method is called.
        /// </summary>
        /// <param name="value">The search criterion ID.</param>
        /// <param name="searchOperator">The search operator.</param>
        /// <param name="logicalAnd">A value indicating whether the search evaluation should use logical AND.</param>
        /// <returns>Returns <see cref="TagScanQuery.TagSearchCriterionID"/> if the <paramref name="value"/> matches the id.</returns>

        public override Guid AddSearchCriterionForID(Guid value, QuerySearchItemOperator searchOperator, bool logicalAnd)
        {
            if (value.Equals(GetSearchTextCriterionID()))
            {
                // The search text criterion can only be combined with Equals and logical AND.
                // Anything else throws, so no other combination is silently accepted.
                if (!logicalAnd || !searchOperator.Equals(QuerySearchItemOperator.Equals))
                {
                    throw new System.NotSupportedException("RFID tag search criterion only supports equal search operator together with logical and.");
                }
                return GetSearchTextCriterionID();
            }
            return base.AddSearchCriterionForID(value, searchOperator, logicalAnd);
        }

        /// <summary>
        /// Checks if <paramref name="criterionId"/> is equal to <see cref="TagScanQuery.TagSearchCriterionID"/>
        /// and <paramref name="value"/> is of type string. If so this sets <see cref="TagScanQuery.SearchText"/>
        /// to the value of <paramref name="value"/>.
        /// </summary>
        /// <param name="criterionId">Must be <see cref="TagScanQuery.TagSearchCriterionID"/>.</param>
        /// <param name="value">Must be of type 'string'.</param>
        /// <returns>Returns true if the operation was successful, else false.</returns>
        public override bool SetSearchCriterion<T>(Guid criterionId, T value)
        {
            if (criterionId.Equals(GetSearchTextCriterionID()))
            {
                // A null value fails the "is String" test, so setting the criterion to null throws
                // instead of clearing SearchText.
                if (value is String)
                {
                    SearchText = value as String;
                    return true;
                }
                throw new NotSupportedException("Changing the value type of a RFID tag is not allowed.");
            }
            return base.SetSearchCriterion(criterionId, value);
        }

        /// <summary>
        /// Checks if <see cref="TextBasedScanQuery.SearchText"/> is null or empty. If so an empty <see cref="CYVIVEXClassList"/> will be returned,
        /// else evaluates the query with ridid operators to the potential search text properties. The result is returned.
        /// </summary>
        /// <returns>Returns the evaluation result.</returns>

        protected override CYVIVEXClassList<BaseClass> EvaluateRowCollection()
        {
            var result = new CYVIVEXClassList<BaseClass>();
            if (!String.IsNullOrEmpty(SearchText))
            {
                //check standard scan type.
                foreach (MetaClass mcRoot in ScannableMetaClasses())
                {
                    // A temporary query rooted at the base class. Its filter is then narrowed to
                    // the current class.
                    var qry = Query.CreateTemporaryInstance(
                         Environment,
                         Environment.GetSystemMetaClass(SystemObjects.BASECLASS));
                    qry.InternalSetFilterClass(mcRoot);
                    qry.AddSearchCriterion(GetSearchTextPropertyName(), -1, SearchText, QuerySearchItemOperator.Equals, true);
                    // A failing query for one class is logged and skipped, so the other classes
                    // still contribute results.
                    try
                    {
                        result.AddRangeUnique(qry.Evaluate());
                    }
                    catch (Exception ex)
                    {
                        CYVIVEXKernel.LogException(2008, this, ex);
                    }
                }
                // extended to multi-scan. One object can have multiple ident markers (Leaflet and ReusableBox)

                if (SupportMultipleMarkers)
                {
                    result.AddRangeUnique(EvaluteMultiScanResult());
                }
            }
            else
            {
                // With no search text, the ordinary criteria of the base query are evaluated
                // instead.
                result.AddRangeUnique(base.EvaluateRowCollection());
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Gets or sets the search text value.
        /// </summary>
        
        public virtual String SearchText
        {
            get;
            set;
        }

        protected override CYVIVEXClassList<BaseClass> EvaluteMultiScanResult()
        {
            var result = new CYVIVEXClassList<BaseClass>();

            // An Undefined marker type turns off the marker lookup even when multiple markers are
            // enabled.
            if (!String.IsNullOrEmpty(this.SearchText) &&
                GetScanMarkerType() != ScanMarkerType.Undefined)
            {
                result.AddRangeUnique(PerformMultiScan(GetScanMarkerType(), this.SearchText));
            }
            return result;
        }
    }

    /// <summary>
    /// Querysearch criterion using a typed value.
    /// </summary>

    internal class TypedQuerySearchCriterion<T> : ValueQuerySearchCriterion
    {
        public TypedQuerySearchCriterion()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        /// <param name="searchValue">The search value.</param>
        public TypedQuerySearchCriterion(T searchValue)
            : base()
        {
            SearchValue = searchValue;
        }

        /// <summary>
        /// Gets or sets the value the search must use for comparison.
        /// </summary>
        public T SearchValue { get; set; }

        /// <summary>
        /// <see cref="ValueQuerySearchCriterion.CompareValue"/>
        /// </summary>
        public override object CompareValue
        {
            get { return this.SearchValue; }
        }

        /// <summary>
        /// <see cref="QuerySearchCriterion.Clone"/>
        /// </summary>
        public override QuerySearchCriterion Clone()
        {
            QuerySearchCriterion clone = base.Clone();
            // If the base clone is not this generic type, the method returns null instead of a
            // partial copy.
            if (clone != null && clone is TypedQuerySearchCriterion<T>)
            {
                ((TypedQuerySearchCriterion<T>)clone).SearchValue = this.SearchValue;
                return clone;
            }
            return null;
        }

        /// <summary>
        /// <see cref="QuerySearchCriterion.CreateCloneInstance"/>
        /// </summary>
        protected override QuerySearchCriterion CreateCloneInstance()
        {
            return new TypedQuerySearchCriterion<T>();
        }
    }

    /// <summary>
    /// Adds a property to receive the search value for comparison.
    /// </summary>
    abstract class ValueQuerySearchCriterion : QuerySearchCriterion
    {
        /// <summary>
        /// Gets the value to compare against.
        /// </summary>
        public abstract object CompareValue { get; }
    }
}
