namespace Eco.Persistence {
  using Eco.Globalization;

  /// <summary>
  /// The texts of the persistence mappers, read from PersistenceStringRes.resx beside this file.
  /// The designer attributes name the keys sCategoryPersistence and sPropertyConnection.
  /// </summary>
  public sealed class PersistenceStringRes : StringResources {
    internal static string InternalGetString(string key) {
      return StringResources.GetString(typeof(PersistenceStringRes), key);
    }

    public static string sFirebirdSetup {
      get {
        return InternalGetString("sFirebirdSetup");
      }
    }

    public static string ConnectionStringNotSet {
      get {
        return InternalGetString("ConnectionStringNotSet");
      }
    }
  }
}
