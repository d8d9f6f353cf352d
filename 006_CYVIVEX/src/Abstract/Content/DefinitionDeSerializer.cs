/*
 * Converts service meta definitions into IMetaDefinition objects, handing each meta property to a
 * MetaPropertyDeSerializer supplied through Initialize. It also copies child definition IDs,
 * classifications and the image. The V250 subclass runs the base conversion and then adds
 * DeleteInfo when the DTO is of the V250 type.
 */
using System;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    public class DefinitionDeSerializer : Deserializer<Service.MetaDefinition, IMetaDefinition>
    {
        protected virtual MetaPropertyDeSerializer MetaPropertyDeSerializer { get; set; }

        public virtual void Initialize(MetaPropertyDeSerializer deSerializer)
        {
            MetaPropertyDeSerializer = deSerializer;        
        }

        /// <summary>
        /// Ready only when the nested meta property deserializer is set and is itself initialized,
        /// that is, it has its selective lists.
        /// </summary>
        public override bool Initialized()
        {
            return MetaPropertyDeSerializer != null && MetaPropertyDeSerializer.Initialized();
        }

        /// <summary>
        /// Returns null when the definition is null, no factory exists, or initialization is
        /// incomplete; meta properties that the nested deserializer returns as null are left out.
        /// </summary>
        public override IMetaDefinition Deserialize(Service.MetaDefinition definition)
        {
            IMetaDefinition newMetaDefinition = null;
           
            if (definition != null && Factory != null && Initialized())
            {
                newMetaDefinition = Factory.CreateMetaDefinitionInstance(definition.ID);

                if (definition.MetaProperties != null)
                {
                    foreach (Service.MetaProperty metaprop in definition.MetaProperties)
                    {
                        IMetaProperty newMetaProp = MetaPropertyDeSerializer.Deserialize(metaprop);
                        if (newMetaProp != null)
                        {
                            newMetaDefinition.AddMetaProperty(newMetaProp);
                        }
                    }
                    // DisplayString is copied only within this branch, so a definition with no
                    // meta property list keeps the factory's default display string.
                    newMetaDefinition.DisplayString = definition.DisplayString;
                }
                if (definition.ChildDefinitions != null)
                {
                    foreach (Guid child in definition.ChildDefinitions)
                    {
                        newMetaDefinition.AddChildDefinition(child);
                    }
                }
                if (definition.Classifications != null)
                {
                    foreach (Guid clazz in definition.Classifications)
                    {
                        newMetaDefinition.AddClassification(clazz);
                    }
                }

                // A null image leaves the factory's default value in place instead of overwriting
                // it.
                if (definition.Image != null)
                {
                    newMetaDefinition.Image = definition.Image;
                }
            }
            return newMetaDefinition;
        }
    }

    public class DefinitionDeserializer_V250 : DefinitionDeSerializer
    {
        public override IMetaDefinition Deserialize(Service.MetaDefinition definition)
        {
            var newMetaDefinition = base.Deserialize(definition);
            // The base may return null, and DeleteInfo exists only on the V250 DTO, so both
            // conditions are checked before the cast.
            if (newMetaDefinition != null && definition != null && definition is Service.DTO.V250.MetaDefinition)
            {
                newMetaDefinition.DeleteInfo = ((Service.DTO.V250.MetaDefinition)definition).DeleteInfo;
            }
            return newMetaDefinition;
        }
    }
}
