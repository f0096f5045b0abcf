/*
 * Holds one static screen type value shared by all code; nothing in this class assigns it.
 */
using UnityEngine;


public static class AndroidScreenTypes
{ 
   public enum ScreenTypes
    {
        HVGA_P,
        HVGA_L,
        WVGA_P,
        WVGA_L,
        FWVGA_P,
        FWVGA_L,
        WSVGA_P,
        WSVGA_L,
        WXVGA_L,
        WXVGA_P
    };

    public static AndroidScreenTypes.ScreenTypes screenType;
}
