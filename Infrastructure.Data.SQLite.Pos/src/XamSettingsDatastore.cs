/*
 * Stores small typed values in the platform settings store from Plugin.Settings, which is captured
 * once in the static constructor. Keys are instances of the nested Key class, and their ToString
 * gives the stored name, so only the predefined keys can be used. Booleans, strings and integers
 * go straight to the store. Integer lists are stored as XML strings, and int-to-DateTime
 * dictionaries go through DictionarySerialization. Both read back as an empty collection when
 * nothing is stored under the key.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Infrastructure.Data.SQLite.Pos
{
    public static class XamSettingsDatastore
    {
        private static ISettings Datastore { get; set; }

        /// <summary>
        /// The static constructor runs before the first member is used, so Datastore is set before
        /// any read or write.
        /// </summary>
        static XamSettingsDatastore()
        {
            Datastore = CrossSettings.Current;
        }

        public static bool SaveBoolean(Key key, bool boolToSave)
        {
            return Datastore.AddOrUpdateValue(key.ToString(), boolToSave);
        }

        public static bool GetBoolean(Key key, bool defaultValue = false)
        {
            return Datastore.GetValueOrDefault(key.ToString(), defaultValue);
        }

        public static bool SaveString(Key key, string stringToSave)
        {
            return Datastore.AddOrUpdateValue(key.ToString(), stringToSave);
        }

        public static string GetString(Key key, string defaultValue = "")
        {
            return Datastore.GetValueOrDefault(key.ToString(), defaultValue);
        }

        public static bool SaveInteger(Key key, int intToSave)
        {
            return Datastore.AddOrUpdateValue(key.ToString(), intToSave);
        }

        /// <summary>
        /// When nothing is stored under the key, the result is -1 unless the caller passes another
        /// default.
        /// </summary>
        public static int GetInteger(Key key, int defaultValue = -1)
        {
            return Datastore.GetValueOrDefault(key.ToString(), defaultValue);
        }
    
		public static bool SaveIntegerList(Key key, List<int> intListToSave)
        {
            var xmlSerializer = new XmlSerializer(typeof(List<int>));

            var stringWriter = new StringWriter();


            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            // Suppresses the xsi/xsd namespace attributes, keeping the stored string shorter.
            xmlSerializerNamespaces.Add(string.Empty, string.Empty);

            xmlSerializer.Serialize(stringWriter, intListToSave, xmlSerializerNamespaces);

            var stringifiedEntity = stringWriter.ToString();

            return Datastore.AddOrUpdateValue(key.ToString(), stringifiedEntity);
        }

        public static List<int> GetIntegerList(Key key)
        {
            var dataString = Datastore.GetValueOrDefault(key.ToString(), "");
            var intList = new List<int>();
            // A missing key reads as an empty string, which returns an empty list instead of
            // letting XmlSerializer throw on empty input.
            if (!string.IsNullOrEmpty(dataString))
            {
                var stringReader = new StringReader(dataString);
                var xmlSerializer = new XmlSerializer(typeof(List<int>));
                intList = (List<int>)xmlSerializer.Deserialize(stringReader);
            }

            return intList;
        }

        public static bool SaveIntegerDateTimeDict(Key key, Dictionary<int, DateTime> intDateTimeDict)
        {
			// The dictionary is stored as its serialized XML string under the same key, through
			// the string setter.
			var dataString = DictionarySerialization.Serialize(intDateTimeDict);

			return SaveString(key, dataString);
		}

        public static Dictionary<int, DateTime> GetIntegerDateTimeDict(Key key)
        {
            // GetString's default of "" for a missing key reaches the empty-input check in
            // DeserializeIntegerDateTimeDict, so the result is an empty dictionary.
            var dataString = GetString(key);
            return DictionarySerialization.DeserializeIntegerDateTimeDict(dataString);
        }

        /// <summary>
        /// Defines the Keys used to retrieve settings. Used by the XamSettingsDatastore class.
        /// </summary>
        public sealed class Key
        {
            public static readonly Key EFTTransactionSequenceNumber = new Key("EFTTransactionSequenceNumber");
            public static readonly Key PendingEFTTransactionSequenceNumbers = new Key("PendingEFTTransactionSequenceNumbers");
            public static readonly Key EFTTransactionSequenceNumberAndTransactionTimes = new Key("EFTTransactionSequenceNumberAndTransactionTimes");

            private readonly String name;

            /// <summary>
            /// The private constructor limits keys to the static fields above. The name is the
            /// literal storage key, so changing a name orphans any value already stored under it.
            /// </summary>
            private Key(string name)
            {
                this.name = name;
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
