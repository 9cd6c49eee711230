namespace Proto
{
    /// <summary>
    /// Requests of the ACTOR module.
    /// </summary>
    public enum ACTOR
    {
        REQ_RES_ACTORBUF_TIMEOUT = 1,
        REQ_CANCEL_ACTORBUF = 2,
    }
}
