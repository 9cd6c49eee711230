/*
 * Draws values from paged game-data tables through a cursor of page, index and step, and combines
 * the draws into a value scaled by the range r. Each draw moves the index by the step, moves to
 * the next page every 100 entries, and wraps to page 1. RD either uses the player's stored cursor
 * or the one the caller passes in.
 */
using UnityEngine;

using System;

public static class BattleRD
{
    static byte Base_RD = 100;
    static int Get_RDValue( ref byte rdPage, ref byte rdIndex, byte rdRange )
    {
        // An index past 99 moves to the next page, so index 130 becomes index 30 on page+1.
        if (rdIndex >= Base_RD)
        {
            rdPage++;
            rdIndex -= (byte)Base_RD;
        }

        if ( rdPage > Singleton<GData>.Inst.GetRDPageCount() || rdPage == 0 )
        {
            rdPage = 1;
        }
        
        int value = Singleton<GData>.Inst.GetRDPageCount( rdPage ).Data[ rdIndex ];
        rdIndex += rdRange;

        return value;
    }

    static int Compute_RD( int r, ref byte rdPage, ref byte rdIndex, ref byte rdRange )
    {
        // A zero step is replaced with 1 so that the index moves between draws.
        if ( rdRange == 0 )
        {
            rdRange = 1;
        }

        int rx = r;
        int cur = 0;
        int value = 0;
        
        // Counts the base-100 digit groups beyond the first, so r=100 gives cur 0 and r=101 gives
        // cur 1.
        while ( ( rx - 1 ) / Base_RD > 0 )
        {
            rx /= Base_RD;
            cur++;
        }

        rx = r;
        float v = 0f;
        int p = 1;
        
        for ( int i = 0; i <= cur; i++ )
        {
            if ( rx > Base_RD )
            {
                rx /= Base_RD;
            }

            v = Get_RDValue( ref rdPage, ref rdIndex, rdRange );

            if ( i == cur )
            {
                // The last draw is scaled into rx: with r=50 and a drawn value of 40, this adds
                // trunc(40/100*50)=20.
                value += ( int )Math.Truncate( ( v / Base_RD ) * rx ) * p;
            }
            else
            {
                value += ( int )Math.Truncate( ( v ) * p );
            }

            p     *= Base_RD;
        }

        return value;
    }

    public static int RD( int r )
    {
        sPlayerRD PlayerRD = Singleton<GPlayerData>.Inst.PlayerRD;
        int value = Compute_RD( r, ref PlayerRD.rdPage, ref PlayerRD.rdIndex, ref PlayerRD.rdRange );
        
        // Stores the advanced cursor so that the next call continues from it.
        Singleton<GPlayerData>.Inst.PlayerRD = PlayerRD;
        
        return value;
    }

    public static int RD( int r, ref sPlayerRD PlayerRD )
    {
        int value = Compute_RD( r, ref PlayerRD.rdPage, ref PlayerRD.rdIndex, ref PlayerRD.rdRange );
        
        return value;
    }
}
