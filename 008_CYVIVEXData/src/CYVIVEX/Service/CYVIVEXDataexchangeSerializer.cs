/*
 * Exports a DataExchangeSource to a new file and imports such a file into a blueprint object.
 * Export wraps the source in a CYVIVEXExchange and writes it, refusing to replace an existing
 * file. Import reads the exchange and builds a blueprint from the given meta class and the header
 * fields. Then it imports meta classes and after that content objects. Each item is loaded by UID
 * or created with that UID, filled with the file's property values, saved if changed, and recorded
 * in the blueprint with a status. The blueprint itself is saved last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CYVIVEX.DataExchange;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    public abstract class CYVIVEXDataexchangeSerializer
    {
        /// <summary>
        /// Returns false without writing when the source is null or the target path already exists.
        /// </summary>
        public static bool SerializeExchangeSourceToFile(DataExchangeSource dataExchange, string targetFullPath)
        {
            if (dataExchange != null && !System.IO.File.Exists(targetFullPath))
            {
                CYVIVEXExchange exchange = new CYVIVEXExchange(dataExchange);

                bool serialized = CYVIVEXFileSerializer.TrySerializeToFile(targetFullPath, exchange);

                // The result is whether the write succeeded and the target file exists after the
                // write attempt.
                return serialized && System.IO.File.Exists(targetFullPath);
            }
            return false;
        }

        /// <summary>
        /// Returns null when the meta class is null, the file is missing or unreadable, or the meta
        /// class does not create a DataExchangeBluePrint.
        /// </summary>
        public static DataExchangeBluePrint DeSerializeExchangeSourceFromFile(MetaClass bluePrintMetaClass, string sourceFullPath)
        {

            if (bluePrintMetaClass != null && System.IO.File.Exists(sourceFullPath))
            {
                if (CYVIVEXFileSerializer.TryDeserializeFromFile(sourceFullPath, out CYVIVEXExchange exchange))
                {
                    DataExchangeBluePrint bluePrint = CreateNewBluePrintInstance(bluePrintMetaClass, exchange);
                    if (bluePrint != null)
                    {
                        // Import MetaClasses
                        DataExchangeContentAbstract[] abstracts = null;
                        // MetaClasses is null when the export had no convertible meta-class items,
                        // because SerializeIntern returns null in that case.
                        if (exchange.MetaClasses != null)
                        {
                            abstracts = ImportContentObjects<MetaClass>(bluePrint, bluePrint.Environment, exchange.MetaClasses);
                            SaveImportedObjects(bluePrint, abstracts);
                        }

                        //Import Content
                        if (exchange.ContentObjects != null)
                        {
                            abstracts = ImportContentObjects<RelationalObject>(bluePrint, bluePrint.Environment, exchange.ContentObjects);
                            SaveImportedObjects(bluePrint, abstracts);
                        }
                        // Saved once, after both import passes have added their entries to its
                        // imported collection.
                        bluePrint.Save();
                        return bluePrint;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Changed items are written through UpdateAndSaveOriginContent and marked Imported if
        /// their origin is a new instance, otherwise Updated. Unchanged items are not saved and are
        /// marked NotModified. Every item, saved or not, ends up in the imported collection.
        /// </summary>
        private static void SaveImportedObjects(
            DataExchangeBluePrint bluePrint,
            DataExchangeContentAbstract[] abstractItems)
        {
            if (bluePrint != null && abstractItems != null)
            {
                foreach (var item in abstractItems)
                {
                    if (item.Changed())
                    {
                        item.UpdateAndSaveOriginContent(null);

                        // This is the state if the object has save against the database. Inheridance is resolved 
                        // in the save method
                        DataExchangeImportStatus status = DataExchangeImportStatus.Updated;
                        if (item.OriginContent.IsNewInstance)
                        {
                            // Because it is not possible to delete an instances at the moment, all new instances are 
                            // importent via INSERT. If the operation can be reverted (switching to deletion) this code 
                            // must be modified.
                            status = DataExchangeImportStatus.Imported;
                        }
                        bluePrint.AddToImportedCollection(item.OriginContent, status);
                    }
                    else
                    {
                        bluePrint.AddToImportedCollection(item.OriginContent, DataExchangeImportStatus.NotModified);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when either argument is null or the meta class's new instance is not a
        /// DataExchangeBluePrint.
        /// </summary>
        private static DataExchangeBluePrint CreateNewBluePrintInstance(
            MetaClass bluePrintMetaClass, 
            CYVIVEXExchange dataExchange)
        {
            DataExchangeBluePrint bluePrint = null;
            if (bluePrintMetaClass != null && dataExchange != null)
            {
                BaseClass template = bluePrintMetaClass.CreateNewInstance();
                if (template != null && template is DataExchangeBluePrint)
                {
                    bluePrint = (DataExchangeBluePrint)template;
                    // Export ID, version and export timestamp come straight from the file header.
                    bluePrint.InitializeDataExchangeInformation(dataExchange.ExportID, dataExchange.Version, dataExchange.ExportTS);

                    // Name and namespace are copied only when present, so a null in the file keeps
                    // whatever the new instance already had.
                    if (dataExchange.Name != null)
                    {
                        bluePrint.Name = dataExchange.Name;
                    }
                    if (dataExchange.Namespace != null)
                    {
                        bluePrint.Namespace = dataExchange.Namespace;
                    }

                    // The null check sits in the loop condition, so a missing array means zero
                    // passes; otherwise description i goes to language slot i.
                    for (int i = 0; dataExchange.Descripions != null && i < dataExchange.Descripions.Length; i++)
                    {
                        bluePrint.SetInternationalDescription(i, dataExchange.Descripions[i]);
                    }
                }
            }
            return bluePrint;
        }

        /// <summary>
        /// The new object takes the UID from the file, so it keeps the identity it had at export.
        /// It returns null when an argument is null or the created instance is not of type T.
        /// </summary>
        private static T CreateNewInstance<T>(
            CYVIVEXEnvironment environment,
            MetaClass metaClass,
            Guid uid) where T : RelationalObject
        {
            if (environment != null && metaClass != null)
            {
                BaseClass baseClass = metaClass.CreateNewInstance();
                if (baseClass != null && baseClass is T)
                {
                    baseClass.SetUID(uid);
                    return (T)baseClass;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Copies every property value of the imported item onto a fresh abstract wrapping the
        /// database object, and returns null if either argument is null.
        /// </summary>
        private static DataExchangeContentAbstract CreateAbstract(
            RelationalObject content,
            CyvivexContent importContent)
        {
            if (content != null && importContent != null)
            {
                DataExchangeContentAbstract abstractItem = new DataExchangeContentAbstract(content);

                foreach (var item in importContent.PropertyValues)
                {
                    // A file reference is passed as its file name, with the serialized reference
                    // as the only index value. A FileReferencePropertyValue whose value is not
                    // FileReferenceData is skipped.
                    if (item is FileReferencePropertyValue)
                    {
                        if (item.GetValue() is FileReferenceData)
                        {
                            // 3.4.8.1 The file contains the FileReferenceData, forward the information over the
                            //        buffer object to the update method.
                            FileReferenceData fileRef = (FileReferenceData)item.GetValue();
                            // The string[] is stored as object[] through array covariance.
                            object[] values = new string[] { fileRef.Serialized };

                            abstractItem.TryUpdatePropertyValue(item.MetaPropertyID, fileRef.FileName, values);
                        }
                    }
                    else
                    {
                        // All other properties pass their value and index values unchanged.
                        abstractItem.TryUpdatePropertyValue(item.MetaPropertyID, item.GetValue(), item.GetIndexValues());
                    }
                }
                return abstractItem;
            }
            return null;
        }

        /// <summary>
        /// Items whose meta class is unknown, or whose instance cannot be created as T, are left
        /// out without notice. The result is an empty array, never null, when an argument is null,
        /// so SaveImportedObjects then does nothing.
        /// </summary>
        private static DataExchangeContentAbstract[] ImportContentObjects<T>(
            DataExchangeBluePrint bluePrint, 
            CYVIVEXEnvironment environment, 
            CyvivexContent[] contents) where T : RelationalObject
        {
            List<DataExchangeContentAbstract> abstractItems = new List<DataExchangeContentAbstract>();
            if (bluePrint != null && contents != null && environment != null)
            {
                foreach (var item in contents)
                {
                    // 3.4.1 Get the meta class for the current item. All contents in the file are supposed to 
                    //       have CYVIVEX Meta classes, otherwise the required information is not stored in the file
                    MetaClass metaClass = environment.CYVIVEXDataFactory().MetaClass(item.MetaClassID);
                    if (metaClass != null)
                    {
                        // 3.4.2 Check if the item already exists as instance in the data base. If not 
                        //       create the instance and add it to the created instance collection.
                        T baseClass = (T)(object)environment.CYVIVEXDataFactory().GetBaseObject(metaClass, item.UID);
                        if (baseClass == null)
                        {
                            baseClass = CreateNewInstance<T>(environment, metaClass, item.UID);
                        }

                        // 3.4.3 Create a data exchange data representation for the database item. 
                        //       Import the value from the exchange file into the object
                        if (baseClass != null)
                        {
                            DataExchangeContentAbstract abstractItem = CreateAbstract(baseClass, item);
                            if (abstractItem != null)
                            {
                                abstractItems.Add(abstractItem);
                            }
                        }
                    }
                }
            }
            return abstractItems.ToArray();
        }


    }
}
