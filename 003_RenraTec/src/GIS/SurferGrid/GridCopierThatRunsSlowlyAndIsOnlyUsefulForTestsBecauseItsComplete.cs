using System;
using System.IO;

using System.Runtime.Serialization;

using RenraTec.GIS.SurferGrid;

namespace RenraTec.GIS.SurferGrid {
    /// <summary>
    /// ONLY FOR TESTS
    /// </summary>
    public static class GridCopierThatRunsSlowlyAndIsOnlyUsefulForTestsBecauseItsComplete {
        /// <summary>
        /// Use serialization to make a clone - USE ONLY FOR TESTING
        /// </summary>
        /// <typeparam name="T">the serializable type to clone</typeparam>
        /// <param name="source">the object to clone</param>
        /// <returns>a deep copy of source</returns>
        public static T Clone<T>(T source) {
            // Only types marked [Serializable] pass; the check comes before the null test, so a
            // wrong type fails even when source is null.
            if (!typeof(T).IsSerializable) {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (ReferenceEquals(source, null)) {
                return default(T);
            }

            // PreserveObjectReferences makes an object reached twice, or a cycle, come back as one
            // shared copy rather than being duplicated or failing.
            DataContractSerializer serializer = new DataContractSerializer(typeof(T),
                new DataContractSerializerSettings { PreserveObjectReferences = true });

            using(Stream stream = new MemoryStream()) {
                serializer.WriteObject(stream, source);
                // Rewind after writing, or ReadObject would start at the end of the stream and
                // find nothing to read.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
