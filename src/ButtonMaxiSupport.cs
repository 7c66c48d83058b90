/*
 * The list helpers that UIButtonMaxi and SpriteFrameAnimation call statically, served from Module.
 */
public static class ButtonMaxiSupport
{
    private static readonly Module modul = new Module();

    public static string GetItemPos(string pstr, int pos) { return modul.GetItemPos(pstr, pos); }

    public static int GetItemCount(string pstr) { return modul.GetItemCount(pstr); }

    public static string CreateSequensialNumber(int start, int finish) { return modul.CreateSequensialNumber(start, finish); }
}
