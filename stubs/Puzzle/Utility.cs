// Stand-in for the host's JSON helpers (Puzzle.Predefine.Utilities), which no registry serves here; the
// work is Newtonsoft.Json's.
using Newtonsoft.Json;

namespace Puzzle.Predefine.Utilities
{
    public static class Utility
    {
        public static string SerializableToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T DeserializableFromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
