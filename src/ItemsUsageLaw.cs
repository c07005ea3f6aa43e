/*
 * Maps resource types to item behaviour. UseItem takes an integer, casts it to
 * PersonResources.AvailibleResources and applies that item's effect. ReturnValueProperty gives a
 * fixed number for each type. In these switches only Bondage has an effect and only Hammer has a
 * nonzero value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsUsageLaw : MonoBehaviour
{
	/// <summary>
	/// The int is cast without a range check, and a value that matches no listed case falls to
	/// default and has no effect.
	/// </summary>
	public void UseItem(int type)
	{
		switch ((PersonResources.AvailibleResources)type)
		{
			case PersonResources.AvailibleResources.Axe:
				break;
			case PersonResources.AvailibleResources.Water:
				break;
			case PersonResources.AvailibleResources.Bondage:
				// Using a Bondage restores one point of health.
				PersonState.AddHealth(1);
				break;
			case PersonResources.AvailibleResources.Lian:
				break;
			case PersonResources.AvailibleResources.Bucket:
				break;
			case PersonResources.AvailibleResources.Hack:
				break;
			case PersonResources.AvailibleResources.Hammer:
				break;
			case PersonResources.AvailibleResources.Knife:
				break;
			case PersonResources.AvailibleResources.Spear:
				break;
			case PersonResources.AvailibleResources.BoiledWater:
				break;
			case PersonResources.AvailibleResources.RoastedFood:
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Returns 10 for Hammer and 0 for every other type, because value starts at 0 and only the
	/// Hammer case changes it.
	/// </summary>
	public static int ReturnValueProperty(PersonResources.AvailibleResources type)
	{
		int value = 0;
		switch (type)
		{
			case PersonResources.AvailibleResources.Axe:
				break;
			case PersonResources.AvailibleResources.Water:
				break;
			case PersonResources.AvailibleResources.Bondage:
				break;
			case PersonResources.AvailibleResources.Lian:
				break;
			case PersonResources.AvailibleResources.Bucket:
				break;
			case PersonResources.AvailibleResources.Hack:
				break;
			case PersonResources.AvailibleResources.Hammer:
				value = 10;
				break;
			case PersonResources.AvailibleResources.Knife:
				break;
			case PersonResources.AvailibleResources.Spear:
				break;
			case PersonResources.AvailibleResources.BoiledWater:
				break;
			case PersonResources.AvailibleResources.RoastedFood:
				break;
			default:
				break;
		}
		return value;
	}
	
}
