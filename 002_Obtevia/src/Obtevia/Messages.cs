/*
 * Sends a message to the QLog logger at the level matching its type, prefixed with the level's
 * name.
 */
namespace Obtevia
{
  public static class Messages
  {
    /// <summary>
    /// The PascalCase names are aliases with the same values, so either spelling reaches the same
    /// case.
    /// </summary>
    public enum Type : byte
    {
      DEBUG,
      INFO,
      WARNING,
      ERROR,
      Debug = DEBUG,
      Info = INFO,
      Warning = WARNING,
      Error = ERROR
    }

    public static void Handle(Type type, string message)
    {
      switch (type)
      {
        case Type.DEBUG:
          // With a null logger from QLog, the null-conditional skips the message.
          QLog.LogDebug()?.Message("Debug: " + message);
          break;
        case Type.INFO:
          QLog.LogInformation()?.Message("Info: " + message);
          break;
        case Type.WARNING:
          QLog.LogWarning()?.Message("Warning: " + message);
          break;
        case Type.ERROR:
        // Any byte value outside the named members is logged as an error.
        default:
          QLog.LogError()?.Message("Error: " + message);
          break;
      }
    }
  }
} // namespace Obtevia
