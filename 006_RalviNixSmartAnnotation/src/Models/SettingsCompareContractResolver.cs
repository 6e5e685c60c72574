/*
 * Marks every property that carries CompareIgnoreAttribute as ignored when Newtonsoft builds a
 * contract, so JSON written through this resolver omits those properties; the attribute itself is
 * an empty marker that is looked up with inheritance enabled.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace RalviNix.SmartAnnotation.Models
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CompareIgnoreAttribute : Attribute
    {
    }

    internal class SettingsCompareContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            var attribute = property.AttributeProvider.GetAttributes(typeof(CompareIgnoreAttribute), true).FirstOrDefault();
            if (attribute != null) property.Ignored = true;

            return property;
        }
    }
}
