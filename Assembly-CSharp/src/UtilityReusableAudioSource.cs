/*
 * Global-namespace subclass of the utilities ReusableAudioSource, adding no members.
 */
using UnityEngine;
using Utilities.Implementation;

public class UtilityReusableAudioSource : ReusableAudioSource {}
