/*
 * Converts a Unity Bounds to and from a dictionary with center and size entries, summing each
 * member's fsResult into the returned result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FullSerializer.Internal.DirectConverters {
    public class Bounds_DirectConverter : fsDirectConverter<Bounds> {
        protected override fsResult DoSerialize(Bounds model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember(serialized, null, "center", model.center);
            result += SerializeMember(serialized, null, "size", model.size);
            return result;
        }

        /// <summary>
        /// Bounds is a struct passed by ref, so assigning center and size to model changes the
        /// caller's value; a failing member is added to result instead of ending the method.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Bounds model) {
            var result = fsResult.Success;
            var center = model.center;
            result += DeserializeMember(data, null, "center", out center);
            model.center = center;
            var size = model.size;
            result += DeserializeMember(data, null, "size", out size);
            model.size = size;

            return result;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            return new Bounds();
        }
    }
}
