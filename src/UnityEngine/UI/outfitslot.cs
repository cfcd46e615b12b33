/*
 * Eleven outfit slot names declared on one line, with Hair as the zero default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public enum outfitslot { Hair, Body, LeftLeg, RightLeg, LeftArm, RightArm, Cape, Hat, Face, Bow, Glasses }
}
