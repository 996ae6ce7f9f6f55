/*
 * Extension methods that serialize any object to a JSON string with JavaScriptSerializer; the
 * overload sets the serializer's RecursionLimit, so deeper nesting makes Serialize throw.
 */
using System.Web.Script.Serialization;
//通过扩展方法实现对象的序列化
namespace WELLEVAN.Text
{
    public static class JsonHelper 
    {
        public static string ToJSON(this object obj) 
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(obj);
        }

        public static string ToJSON(this object obj, int recursionDepth)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.RecursionLimit = recursionDepth;
            return serializer.Serialize(obj);
        }
    }
}
