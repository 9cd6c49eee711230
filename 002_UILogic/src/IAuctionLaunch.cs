/*
 * Contract for switching pages, given the clicked GameObject passed by reference.
 */
using UnityEngine;

public interface IAuctionLaunch
{
    void PageSwitch(ref GameObject Obj);
}
