/*
 * Declares the shaking modes, rotation or position, and the hero values.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;

public enum ShakingMode { Rotation, Position }

public enum HeroEnum { Loki, Vision, Hawkeye, CaptainAmerican, Thor, IronMan }
