// Part of the JsonFx stand-in: the Newtonsoft.Json settings shared by JsonWriter and JsonReader
// (public instance fields only; read values replace the constructor's defaults).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    internal class PublicFieldsContract : DefaultContractResolver
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicFieldsContract(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
        }
    }
}
