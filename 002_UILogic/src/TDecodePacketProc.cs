/// <summary>
/// Decoders fill a TNetMsg from a ByteArray and return a bool; TLogProc takes log text.
/// </summary>
public delegate bool TDecodePacketProc(ref TNetMsg Cmd, ref ByteArray RecBuf);

public delegate void TLogProc(string text);
