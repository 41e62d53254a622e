/*
 * Keeps fixed lists of effect resource names grouped by kind and returns a random entry from the
 * chosen list. Random.Range with int bounds excludes the upper bound, so each pick is an index
 * from 0 to Count - 1. A one-name list, such as the normal blast list, always returns that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectNameStatic
{
    public EffectNameStatic(){}


    static List<string> BLAST_LIGHT_NAMES = new List<string>()
    {
        "blastEff2","blastEff3"
    };

    static List<string> BLAST_NORMAL_NAMES = new List<string>()
    {
        "blastEff4"
    };


    static List<string> BLAST_POWERFUL_NAMES = new List<string>()
    {
        "blastEff6","blastEff5"
    };

    static List<string> BE_HIT_NAMES = new List<string>()
    {
        "beHitEff1", "beHitEff2"
    };

    public static string GetRandPowfulBlastEffName()
    {
        return BLAST_POWERFUL_NAMES[Random.Range(0, BLAST_POWERFUL_NAMES.Count)];
    }
    public static string GetRandLightBlastEffName()
    {
        return BLAST_LIGHT_NAMES[Random.Range(0, BLAST_LIGHT_NAMES.Count)];
    }
    public static string GetRandNormalBlastEffName()
    {
        return BLAST_NORMAL_NAMES[Random.Range(0, BLAST_NORMAL_NAMES.Count)];

    }
    public static string GetRandBeHitEffName()
    {
        return BE_HIT_NAMES[Random.Range(0, BE_HIT_NAMES.Count)];

    }
}
