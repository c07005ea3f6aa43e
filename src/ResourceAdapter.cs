/*
 * Translates between integer field type codes and PersonResources.AvailibleResources values in
 * both directions, through two static switch tables. Both tables list the same sixteen code and
 * resource pairs. For every listed pair the two methods are inverses, so converting a code to a
 * resource and back returns the original code. Codes or resources outside the tables fall back to
 * a default instead of throwing, so such a round trip does not return the input.
 */
using UnityEngine;

public class ResourceAdapter : MonoBehaviour
{
    /// <summary>
    /// Returns Resource From Personal
    /// </summary>
    /// <param name="type">ResourceType</param>
    public static PersonResources.AvailibleResources FieldTypeToPersonResource(int type)
    {
        // Any code not listed below, such as 0, 4 or a negative number, returns Wood, so code 4
        // converted there and back gives 2.
        PersonResources.AvailibleResources res = PersonResources.AvailibleResources.Wood;
        switch (type)
        {
            // Code 2 and every unlisted code all give Wood, so the result alone cannot tell which
            // one came in.
            case 1:
                res = PersonResources.AvailibleResources.Water;
                break;
            case 2:
                res = PersonResources.AvailibleResources.Wood;
                break;
            case 3:
                res = PersonResources.AvailibleResources.Fruits;
                break;
            case 6:
                res = PersonResources.AvailibleResources.Branches;
                break;
            case 9:
                res = PersonResources.AvailibleResources.Resin;
                break;
            case 10:
                res = PersonResources.AvailibleResources.HealLeaf;
                break;
            case 13:
                res = PersonResources.AvailibleResources.PieceOfMetal;
                break;
            case 14:
                res = PersonResources.AvailibleResources.Nuts;
                break;
            case 15:
                res = PersonResources.AvailibleResources.HealGrass;
                break;
            case 16:
                res = PersonResources.AvailibleResources.ScrapOfCloth;
                break;
            case 17:
                res = PersonResources.AvailibleResources.Rope;
                break;
            case 21:
                res = PersonResources.AvailibleResources.Clay;
                break;
            // Fish, Meat, Skin and Radio follow Clay out of numeric order, and the order of switch
            // cases has no effect on the result.
            case 8:
                res = PersonResources.AvailibleResources.Fish;
                break;
            case 12:
                res = PersonResources.AvailibleResources.Meat;
                break;
            case 20:
                res = PersonResources.AvailibleResources.Skin;
                break;
            case 38:
                res = PersonResources.AvailibleResources.Radio;
                break;
            default:
                break;
        }
        return res;
    }
    /// <summary>
    /// This is the inverse of FieldTypeToPersonResource. Each case here must stay in step with the
    /// matching case above, or converting back and forth gives a different value.
    /// </summary>
    public static int PersonResourceToFieldType(PersonResources.AvailibleResources type)
    {
        // An enum value not listed below returns 1, the same code that maps to Water, so the
        // result cannot tell an unmapped resource from Water.
        int res = 1;
        switch (type)
        {
            case PersonResources.AvailibleResources.Water:
                res = 1;
                break;
            case PersonResources.AvailibleResources.Wood:
                res = 2;
                break;
            case PersonResources.AvailibleResources.Fruits:
                res = 3;
                break;
            case PersonResources.AvailibleResources.Branches:
                res = 6;
                break;
            case PersonResources.AvailibleResources.Resin:
                res = 9;
                break;
            case PersonResources.AvailibleResources.HealLeaf:
                res = 10;
                break;
            case PersonResources.AvailibleResources.PieceOfMetal:
                res = 13;
                break;
            case PersonResources.AvailibleResources.Nuts:
                res = 14;
                break;
            case PersonResources.AvailibleResources.HealGrass:
                res = 15;
                break;
            case PersonResources.AvailibleResources.ScrapOfCloth:
                res = 16;
                break;
            case PersonResources.AvailibleResources.Rope:
                res = 17;
                break;
            case PersonResources.AvailibleResources.Clay:
                res = 21;
                break;
            case PersonResources.AvailibleResources.Fish:
                res = 8;
                break;
            case PersonResources.AvailibleResources.Meat:
                res = 12;
                break;
            case PersonResources.AvailibleResources.Skin:
                res = 20;
                break;
            case PersonResources.AvailibleResources.Radio:
                res = 38;
                break;
            default:
                break;
        }
        return res;
    }
}
