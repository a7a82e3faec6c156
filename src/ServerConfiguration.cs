/*
 * Declares a static string array and two static Level lists; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerConfiguration : MonoBehaviour {
  private static string[] lines;
  public static List<Level> list_dontCreateForAndroid;
  public static List<Level> list_dontSpawnAtFirst;

  private void Start() {
  }
}
