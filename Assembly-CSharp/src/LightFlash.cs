/*
 * Global-namespace subclass of the level effect LightFlash, adding no members.
 */
using UnityEngine;

public class LightFlash : Level.Implementation.Effects.LightFlash
{}
