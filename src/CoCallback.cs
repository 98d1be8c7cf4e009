/// <summary>
/// Signature of the callbacks that queue items carry beside their CBContext.
/// </summary>
public delegate void CoCallback(CBContext ctxt);
