/*
 * Converts dictionaries and receipt-info lists to and from strings for storage. The string and
 * int-to-DateTime dictionaries are flattened into lists of key/value item objects and written as
 * XML without namespace declarations. Receipt-info lists are written as JSON instead. Reading a
 * dictionary back rebuilds it by adding each deserialized item in document order.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using Newtonsoft.Json;
using System.Xml.Serialization;
namespace Infrastructure.Data.SQLite.Pos
{
   
    public static class DictionarySerialization
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor and public fields to write and
        /// read these items, which is why both are kept.
        /// </summary>
        public class DataItem
        {
            public string Key;
            public string Value;

            public DataItem()
            {
            }

            public DataItem(string key, string value)
            {
                this.Key = key;
                this.Value = value;
            }
        }

        public static string Serialize(Dictionary<string, string> dictionary)
        {
            List<DataItem> data = new List<DataItem>(dictionary.Count);
            foreach (string key in dictionary.Keys)
            {
                // Calling ToString on a null value throws NullReferenceException, so every value
                // in the dictionary must be non-null.
                data.Add(new DataItem(key, dictionary[key].ToString()));
            }

            var xmlSerializer = new XmlSerializer(typeof(List<DataItem>));

            var stringWriter = new StringWriter();
            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding
            // xmlns:xsi and xmlns:xsd attributes to the root element.
            xmlSerializerNamespaces.Add("", "");

            xmlSerializer.Serialize(stringWriter, data, xmlSerializerNamespaces);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Item shape for int-to-DateTime dictionaries, with public members and a parameterless
        /// constructor for XmlSerializer, like DataItem.
        /// </summary>
        public class IntDateTimeDataItem
        {
            public int Key;
            public DateTime Value;

            public IntDateTimeDataItem()
            {
            }

            public IntDateTimeDataItem(int key, DateTime value)
            {
                Key = key;
                Value = value;
            }
        } 

        public static string Serialize(Dictionary<int, DateTime> dictionary)
        {
            List<IntDateTimeDataItem> data = new List<IntDateTimeDataItem>(dictionary.Count);
            foreach (int key in dictionary.Keys)
            {
                data.Add(new IntDateTimeDataItem(key, dictionary[key]));
            }

            var xmlSerializer = new XmlSerializer(typeof(List<IntDateTimeDataItem>));

            var stringWriter = new StringWriter();
            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            xmlSerializerNamespaces.Add("", "");

            xmlSerializer.Serialize(stringWriter, data, xmlSerializerNamespaces);

            return stringWriter.ToString();
        }

        /// <summary>
        /// This method has no empty-string check, so empty input makes XmlSerializer throw
        /// InvalidOperationException. A key that appears twice in the XML makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public static Dictionary<string, string> DeserializeStringDict(string dataString)
        {
            var dict = new Dictionary<string, string>();

            var stringReader = new StringReader(dataString);
            var xmlSerializer = new XmlSerializer(typeof(List<DataItem>));

            foreach (DataItem item in ((List<DataItem>)xmlSerializer.Deserialize(stringReader)))
            {   
                dict.Add(item.Key, item.Value);
            }

            return dict;            
        }
        /// <summary>
        /// Receipt infos use Newtonsoft JSON, so this output is read back only by
        /// DeserializeStringRecInfo, not by the XML readers.
        /// </summary>
        public static string Serialize(List<ReceiptInfo> infos)
        {        
            return JsonConvert.SerializeObject(infos);
        }

		public static List<ReceiptInfo> DeserializeStringRecInfo(string dataString)
		{
			return JsonConvert.DeserializeObject<List<ReceiptInfo>>(dataString);
		}
	
		public static Dictionary<int, DateTime> DeserializeIntegerDateTimeDict(string dataString)
        {
            var dict = new Dictionary<int, DateTime>();
            // A null or empty string yields an empty dictionary instead of a parse error.
            // XamSettingsDatastore.GetIntegerDateTimeDict relies on this when nothing has been
            // stored yet.
            if (!string.IsNullOrEmpty(dataString))
            {
                var stringReader = new StringReader(dataString);
                var xmlSerializer = new XmlSerializer(typeof(List<IntDateTimeDataItem>));

                foreach (IntDateTimeDataItem item in ((List<IntDateTimeDataItem>)xmlSerializer.Deserialize(stringReader)))
                {
                    dict.Add(item.Key, item.Value);
                }
            }

            return dict;
        }
	}
    
}
