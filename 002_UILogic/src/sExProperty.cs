/// <summary>
/// Five signed int values named STR, INT, LED, POL and SEP.
/// </summary>
public struct sExProperty
{
    public int INT;
    public int LED;
    public int POL;
    public int SEP;
    public int STR;
}
