/*
 * Deep-copies an object by serializing it with BinaryFormatter into a memory stream and
 * deserializing a new object graph from it; every type reached must be serializable, or Serialize
 * throws.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DorraLor.FpReport.Utilities
{
    public class ObjectHelper
    {
        // http://www.codeproject.com/Articles/11872/Making-a-Detailed-Deep-Clone-Using-Serialization
        // http://stackoverflow.com/questions/78536/cloning-objects-in-c-sharp
        // http://stackoverflow.com/questions/1717444/copy-constructor-vs-clone
        //http://www.codeproject.com/Articles/274047/Ways-to-Deep-Clone-in-NET
       public static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Serialize leaves the stream at its end, so it is rewound before reading back.
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
