/*
 * Serializable settings for a bloom effect: a quality level plus threshold, intensity, tint and
 * softness, each float held to an Inspector range.
 */
using System;
using UnityEngine;

namespace FxProNS
{
    [Serializable]
    public class BloomHelperParams 
    {
        public EffectsQuality Quality;
        [Range(0.0f, 0.99f)]
        public float BloomThreshold = 0.8f;
        [Range(0.0f, 3.0f)]
        public float BloomIntensity = 1.5f;
        public Color BloomTint = Color.white;
        [Range(0.01f, 3.0f)]
        public float BloomSoftness = 0.5f;
    }
}
