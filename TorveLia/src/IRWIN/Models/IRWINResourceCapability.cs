/*
 * Builds and holds resource-capability feature lists for JSON bodies. ResourceCapabilityFeature
 * wraps an IRWINUpdateResourceCapability as is. AddResourceCapabilityFeature first copies each
 * input by reflection into a new IRWINResourceCapability, matching properties by name. Each
 * builder returns a new list with one feature per input object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TorveLia.IRWIN.Models
{
    /// <summary>
    /// Lowercase property names are serialized exactly as written, since no attribute renames them;
    /// the add, edit and delete arrays sit beside features in the same object.
    /// </summary>
    public class IRWINResourceCapabilities
    {
        public string objectIdFieldName { get; set; }
        public string globalIdFieldName { get; set; }

        public Field[] fields { get; set; }

        public ResourceCapabilityFeature[] features { get; set; }

        public AddResourceCapabilityFeature[] addfeatures { get; set; }

        public EditResourceCapabilityFeature[] editfeatures { get; set; }

        public DeleteResourceCapabilityFeature[] deletefeatures { get; set; }
    }

    public class ResourceCapabilityFeature
    {
        public IRWINUpdateResourceCapability attributes { get; set; }

        /// <summary>
        /// Returns a one-element list whose feature has the argument as its attributes, with no
        /// conversion; a null argument ends up as null attributes.
        /// </summary>
        public static List<ResourceCapabilityFeature> CreateFeatures(IRWINUpdateResourceCapability resourceCapability)
        {
            ResourceCapabilityFeature feature = new ResourceCapabilityFeature();
            feature.attributes = resourceCapability;

            List<ResourceCapabilityFeature> features = new List<ResourceCapabilityFeature>();
            features.Add(feature);

            return features;
        }
    }

    public class AddResourceCapabilityFeature
    {
        public IRWINResourceCapability attributes { get; set; }

        public static List<AddResourceCapabilityFeature> CreateFeatures(IRWINUpdateResourceCapability resourceCapability)
        {
            AddResourceCapabilityFeature feature = new AddResourceCapabilityFeature();

            // ConvertToAddResourceCapability fills and returns the instance passed in, so this
            // reassignment keeps the same object.
            IRWINResourceCapability newResourceCapability = new IRWINResourceCapability();
            newResourceCapability = ConvertToAddResourceCapability(resourceCapability, newResourceCapability);

            feature.attributes = newResourceCapability;

            List<AddResourceCapabilityFeature> features = new List<AddResourceCapabilityFeature>();
            features.Add(feature);

            return features;
        }

        /// <summary>
        /// Produces one feature per input, in input order. An empty list gives an empty list, and a
        /// null list throws as soon as foreach starts.
        /// </summary>
        public static List<AddResourceCapabilityFeature> CreateAddFeatures(List<IRWINUpdateResourceCapability> resourceCapabilities)
        {
            List<AddResourceCapabilityFeature> features = new List<AddResourceCapabilityFeature>();

            foreach (IRWINUpdateResourceCapability resourceCapability in resourceCapabilities)
            {
                AddResourceCapabilityFeature feature = new AddResourceCapabilityFeature();
                IRWINResourceCapability newResourceCapability = new IRWINResourceCapability();
                newResourceCapability = ConvertToAddResourceCapability(resourceCapability, newResourceCapability);
                feature.attributes = newResourceCapability;

                features.Add(feature);
            }

            return features;
        }

        /// <summary>
        /// For every public instance property on the target's runtime type, this reads the
        /// same-named property from the source and writes its value into the target, then returns
        /// that same target. Source properties with no match on the target are ignored. Each target
        /// property must also exist on the source, or GetProperty returns null and the GetValue
        /// call throws. The value must be assignable to the target property, or SetValue throws.
        /// </summary>
        public static IRWINResourceCapability ConvertToAddResourceCapability(IRWINUpdateResourceCapability updateResourceCapability, IRWINResourceCapability resourceCapability)
        {
            Type infoUpdate = updateResourceCapability.GetType();
            Type info = resourceCapability.GetType();

            foreach (var prop in info.GetProperties())
            {
                var propInfo = infoUpdate.GetProperty(prop.Name);
                prop.SetValue(resourceCapability, propInfo.GetValue(updateResourceCapability, null), null);
            }

            return resourceCapability;
        }
    }
}
