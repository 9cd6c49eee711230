namespace Proto
{
    /// <summary>
    /// Requests of the ACTOR module.
    /// </summary>
    public enum ACTOR
    {
        REQ_RES_ACTORBUF_TIMEOUT,
        REQ_CANCEL_ACTORBUF,
    }
}
