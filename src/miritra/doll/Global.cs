namespace miritra.doll {
  /// <summary>
  /// Game-wide constants: the AI's ranges, the move speeds and the map's bounds.
  /// </summary>
  public static class Global {
    public const float shootDistance = 3f;
    public const float sightDistance = 4f;
    public const float moveSpeed = 2f;
    public const float quickMoveSpeed = 4f;
    public const float mapMinX = -10f;
    public const float mapMaxX = 10f;
    public const float mapMinY = -6f;
    public const float mapMaxY = 6f;
  }
}
