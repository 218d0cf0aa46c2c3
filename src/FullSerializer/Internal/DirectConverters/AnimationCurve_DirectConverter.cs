/*
 * Converts a Unity AnimationCurve to and from a serialized dictionary holding its keys and its
 * pre- and post-wrap modes, adding each member's fsResult into one result so a failing member is
 * recorded without stopping the others.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FullSerializer.Internal.DirectConverters {
    public class AnimationCurve_DirectConverter : fsDirectConverter<AnimationCurve> {
        protected override fsResult DoSerialize(AnimationCurve model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember(serialized, null, "keys", model.keys);
            result += SerializeMember(serialized, null, "preWrapMode", model.preWrapMode);
            result += SerializeMember(serialized, null, "postWrapMode", model.postWrapMode);
            return result;
        } 

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AnimationCurve model) {
            var result = fsResult.Success;
            // Each local starts from the model's current value, but because DeserializeMember
            // takes it as out it is always overwritten there, and the new value is then assigned
            // back onto the curve.
            var keys = model.keys;
            result += DeserializeMember(data, null, "keys", out keys);
            model.keys = keys;
            var preWrapMode = model.preWrapMode;
            result += DeserializeMember(data, null, "preWrapMode", out preWrapMode);
            model.preWrapMode = preWrapMode;
            var postWrapMode = model.postWrapMode;
            result += DeserializeMember(data, null, "postWrapMode", out postWrapMode);
            model.postWrapMode = postWrapMode;
            
           
            return result;

        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new AnimationCurve();
        }
    }
}
