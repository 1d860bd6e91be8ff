/*
 * Holds wind definitions made of curve arrays and scalar settings, advances their curves by a time
 * step, and writes them to the Unity log. WindScript keeps a list of WindDef entries; its update
 * passes the step to each entry, which passes it to the curves in its gen, dist, ver and hor
 * arrays. Print walks the same nesting, and it also covers the mask curves, which update does not
 * advance.
 */
using System.Xml.Serialization;
using UnityEngine;

//-------------------------------------------------------------------------------------------
public class WindDef {

  public float winGenSpeed = 0.0f;
  public WindCurve[] winGen = null;
  public WindCurve[] winMask = null;
  public float winDistScale = 0.0f;
  public WindCurve[] winDist = null;
  public float winVerDeg = 0.0f;
  public float winVerClip = 0.0f;
  public WindCurve[] winVer = null;
  public float winHorDeg = 0.0f;
  public float winHorClip = 0.0f;
  public WindCurve[] winHor = null;
  public string name = string.Empty;
  public Vector3 windRotVec = new Vector3();
  public Vector3 windPos = new Vector3();


  //-----------------------------------------------------
  public virtual void update(float dt)
  {
    // Each curve array may be null and is then skipped; winMask is not advanced here.
    if (winGen != null)
      for (int i = 0; i < winGen.Length; ++i)
        winGen[i].update(dt);

    if (winDist != null)
      for (int i = 0; i < winDist.Length; ++i)
        winDist[i].update(dt);

    if (winVer != null)
      for (int i = 0; i < winVer.Length; ++i)
        winVer[i].update(dt);

    if (winHor != null)
      for (int i = 0; i < winHor.Length; ++i)
        winHor[i].update(dt);
  }

  //---------------------------------------------
  public virtual void print()
  {
    Debug.Log("winDef name " + name);

    // The rotation angles are treated as radians and converted to degrees, so 1.5708 logs about
    // 90; z is negated first.
    Debug.Log("rotation:" + windRotVec.x * 180f / Mathf.PI + " " + windRotVec.y * 180f / Mathf.PI + " " + -windRotVec.z * 180f / Mathf.PI);
    Debug.Log("position:" + windPos.x + " " + windPos.y + " " + windPos.z);

    Debug.Log("winGen windSpeed:" + winGenSpeed);
    printCurves("windGen curves list:", winGen);
    Debug.Log("winDist scale:" + winDistScale);
    printCurves("windDist curves list:", winDist);
    Debug.Log("winVer: degree=" + winVerDeg + " scale=" + winVerClip);
    printCurves("windVer curves list:", winVer);
    Debug.Log("winHor: degree=" + winHorDeg + " scale=" + winHorClip);
    printCurves("windHor curves list:", winHor);

    printCurves("windMask curves list:", winMask);
  }

  /// <summary>
  /// Logs the header and then each curve with a three-space prefix, or only a NULL line when the
  /// array is absent.
  /// </summary>
  private void printCurves(string name, WindCurve[] c)
  {
    if (c == null)
    {
      Debug.Log(name + " is NULL");
      return;
    }

    Debug.Log(name);
     for (int i = 0; i < c.Length; ++i)
      c[i].print("   ");
  }

}

public class WindScript  {

  public string name = "name";
  public string[] description = null;
  public WindDef[] winDef = null;

  //-------------------------------------------------------------------------
  public virtual void update(float dt)
  {
    // Without a definition list there is nothing to advance.
    if (winDef == null)
    {
      return;
    }
    for (int i = 0; i < winDef.Length; ++i)
    {
      winDef[i].update(dt);
    }
  }

  //-------------------------------------------------------------------------
  public virtual void print()
	{
    Debug.Log("WindScript");
    Debug.Log("name" + name);
    Debug.Log("description:");
    // A null description is skipped; each line is logged with a ">>>" prefix.
    if (description != null)
      for (int i = 0; i<description.Length; ++i)
        Debug.Log(">>>" + description[i]);

    Debug.Log("winDefinitions list:");
    if (winDef != null)
      for (int i = 0; i<winDef.Length; ++i)
      {
        winDef[i].print();
      }
	}


}
