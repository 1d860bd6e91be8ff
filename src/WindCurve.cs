/*
 * Defines time-varying wind curves and parses the text resources that describe them. A base curve
 * reads a piecewise linear table at a normalized position, adds a linear ramp from startLevel to
 * endLevel and scales the table value by amplitude. A compound curve plays a list of loaded curves
 * back to back over its own duration. Every curve's input is offset by distance, which update
 * advances by speed times dt. loadScript reads a .sc script, loadWindDef reads each .df definition
 * it lists, and loadFromStrings and load build the curves those definitions name, producing a
 * WindScript of WindDef records.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class WindCurve {
	/// <summary>
	/// Type codes are floats compared against _type. Any other value makes getValue and getValue01
	/// return 0.
	/// </summary>
	public const float BASE_CURVE = 0;
	public const float COMPOUND_CURVE = 1;

	internal float _type;
	internal float _amplitude;
	internal float _duration = 1f;
	internal float _startLevel;
	internal float _endLevel;
	/// <summary>
	/// By default the table has three points and all-zero data, so a base curve adds nothing from
	/// the table until setCurve supplies data.
	/// </summary>
	internal float[] ind1 = new float[]{0f, 0.5f, 1f};
	internal float[] dat1 = new float[3];

	internal WindCurve[] wb;
	/// <summary>
	/// The sum of the sub-curve durations, set by the baseCurves setter. setParams reads it when it
	/// is given a duration of -1.
	/// </summary>
	internal float compoundDuration; //duration this type of curve

	internal string _name = "none";

	/// <summary>
	/// Zero means the input wraps around every duration. Any other value holds startLevel before 0
	/// and endLevel after duration.
	/// </summary>
	internal float _noRepeat;
	internal float _distance;

	internal float _speed;

	/// <summary>
	/// Buffer that debugWrite appends to and debugWriteLn consumes.
	/// </summary>
	private static string line = null;

	public virtual float speed {
		get { return _speed; }
		set { _speed = value; }
	}


	public virtual float noRepeat {
		get { return _noRepeat; }
		set { _noRepeat = value; }
	}


	public virtual float distance {
		get { return _distance; }
		set { _distance = value; }
	}


	/// <summary>
	/// Moves the curve forward along its input axis. Example: speed 2 and dt 0.5 add 1 to the
	/// offset that getValue applies.
	/// </summary>
	public virtual void  update(float dt) {
		_distance = _distance + dt * _speed;
	}

	public virtual void  reset() {
		_distance = 0;
	}

	public virtual string name {
		get { return _name; }
		set { _name = value; }
	}

	/// <summary>
	/// A null value is ignored and keeps the previous list. The setter must run before setParams if
	/// the duration is to be taken from the sub-curves.
	/// </summary>
	public virtual WindCurve[] baseCurves {
		set {
			if (value == null) {
				return ;
			}
			wb = value;
			compoundDuration = 0f;
			for (int i = 0; i < value.Length; i++) {
				compoundDuration += value[i].duration;
			}
		}
	}

	public virtual void  setCurve(float[] ind, float[] dat) {
		if (ind != null) {
			ind1 = ind;
		}
		if (dat != null) {
			dat1 = dat;
		}
	}

	public virtual float type {
		get { return _type; }
	}

	/// <summary>
	/// Always returns 0. A duration of -1 copies compoundDuration, which is 0 unless baseCurves was
	/// set first.
	/// </summary>
	public virtual float setParams(float type, float speed, float amplitude, float duration, float startLevel, float endLevel) {
		_type = type;
		_amplitude = amplitude;

		_speed = speed;


		if (duration == -1f) {
			_duration = compoundDuration;
		} else {
			_duration = duration;
		}
		_startLevel = startLevel;
		_endLevel = endLevel;
		return 0f;
	}

	public virtual float duration {
		get { return _duration; }
	}

	public virtual float amplitude {
		get { return _amplitude; }
	}

	public virtual float startLevel {
		get { return _startLevel; }
	}

	public virtual float endLevel {
		get { return _endLevel; }
	}

	/// <summary>
	/// Every evaluation adds the current distance offset before the type-specific lookup.
	/// </summary>
	public virtual float getValue(float x) {
		x += _distance;
		if (_type == BASE_CURVE) {
			return getValueBase(x);
		}
		if (_type == COMPOUND_CURVE) {
			return getValueCompaund(x);
		}
		return 0f;
	}

	/// <summary>
	/// A base curve reads the table directly at x without the offset. A compound curve scales x by
	/// duration and goes through getValue, which does add the offset.
	/// </summary>
	public virtual float getValue01(float x) {
		if (_type == BASE_CURVE) {
			return getValue01Base(x);
		}
		if (_type == COMPOUND_CURVE) {
			return getValue01Compaund(x);
		}
		return 0f;
	}

	/// <summary>
	/// The input is first wrapped or clamped exactly as getValueBase does, and r is the fraction of
	/// duration that has elapsed, which drives the linear ramp.
	/// </summary>
	public virtual float getValueCompaund(float x) {
		float v = 0f;
		if (_noRepeat == 0) {

			int zm = (int) (x / duration);
			x = x - duration * zm;

			if (x < 0) {
				x += duration;
			}
		} else {
			if (x < 0) {
				return _startLevel;
			} else if (x > duration) {
				return _endLevel;
			}
		}
		float r = x / duration;
		// Rescales the input from this curve's duration to the total duration of the sub-curves.
		// Example: sub-durations 2 and 3, duration 10, x 6 gives 3; the first curve is skipped,
		// leaving 1, and wb[1] is evaluated at 1.
		x = x * compoundDuration / duration;
		// A value equal to a sub-curve's duration stays in that curve. If the input runs past
		// every sub-curve, v stays 0.
		for (int i = 0; i < wb.Length; i++) {
			if (x > wb[i].duration) {
				x -= wb[i].duration;
			} else {
				v = wb[i].getValue(x);
				break;
			}
		}
		// The sub-curve's value already includes its own levels and amplitude, and this curve
		// scales it again by its own amplitude.
		v = _startLevel + (_endLevel - _startLevel) * r + _amplitude * v;
		return v;
	}

	public virtual float getValue01Compaund(float x) {
		x *= duration;
		return getValue(x);
	}

	public virtual float getValueBase(float x) {
		if (_noRepeat == 0) {

			// The cast truncates toward zero, so a negative input needs the extra step. Example:
			// duration 4, x -5 gives zm -1, then -1, then 3. For x 9 the result is 1.
			int zm = (int) (x / duration);
			x = x - duration * zm;

			if (x < 0) {
				x += duration;
			}
		} else {
			if (x < 0) {
				return _startLevel;
			} else if (x > duration) {
				return _endLevel;
			}
		}
		// Example: duration 4, x 1, table ind 0,0.5,1 with dat 0,1,0, levels 0 and 0, amplitude 2
		// gives t 0.25, a table value of 0.5 and a result of 1.
		x = x / duration;
		float v = _startLevel + (_endLevel - _startLevel) * x + _amplitude * getValue01Base(x);
		return v;
	}


	/// <summary>
	/// Inputs below the first index return the first datum, and inputs at or above the last index
	/// return the last datum. In between the value is interpolated linearly. The method relies on
	/// ascending indices and a data array as long as the index array.
	/// </summary>
	public virtual float getValue01Base(float x) {

		float i1 = ind1[0];
		float i2 = ind1[ind1.Length - 1];

		if (x < i1) {
			return dat1[0];
		}
		if (x >= i2) {
			return dat1[dat1.Length - 1];
		}
		float vo = i1;
		// Because x is at least ind1[0] here, the first match has i of at least 1, so i-1 is a
		// valid index. Example: x 0.25 with ind 0,0.5,1 and dat 0,1,0 gives slope 2 and value 0.5.
		for (int i = 0; i < ind1.Length; i++) {
			if (x < ind1[i]) {
				float k = (dat1[i] - dat1[i - 1]) / (ind1[i] - ind1[i - 1]);
				vo = dat1[i - 1] + (x - ind1[i - 1]) * k;
				return vo;
			}
		}
		return vo;
	}

	/// <summary>
	/// Applies the repeat flag and the starting offset after the file has been parsed.
	/// </summary>
	public static WindCurve load(string path, string name, float speed, float amplitude, float duration, float startLevel, float endLevel, float dist, float repeatFlag) {

		WindCurve wc = load(path, name, speed, amplitude, duration, startLevel, endLevel);
		if (wc == null) {
			return wc;
		}
		wc.noRepeat = repeatFlag;
		wc.distance = dist;

		return wc;
	}

	/// <summary>
	/// The first number of the first line selects the format: 0 for a base table, 1 for a compound
	/// list. Any other value returns null.
	/// </summary>
	public static WindCurve load(string path, string name, float speed, float amplitude, float duration, float startLevel, float endLevel) {
		float[] f1 = null;
		float[] f2 = null;
		float[] f3 = null;
		string[] s;

		ArrayList wa = new ArrayList();
		s = readWindData(path, name);
		if (s == null) {
			return null;
		}


		bool f = true;

		f1 = loadNumbers(s[0]);
		if (f1 == null) {
			return null;
		}
		if (f1.Length == 0) {
			return null;
		}
		// Line two holds the indices and line three the data. The indices must start at 0 and end
		// at 1, and both lines must have the same length.
		if (f1[0] == 0) {
			f2 = loadNumbers(s[1]);
			f3 = loadNumbers(s[2]);


			if (f2 == null) {
				Debug.Log("err 1");
				return null;
			}
			if (f3 == null) {
				Debug.Log("err 2");
				return null;
			}
			if (f2.Length == 0 || f3.Length == 0 || f2.Length != f3.Length) {
				f = false;
			}
			if (f2[0] != 0 || f2[f2.Length - 1] != 1) {
				f = false;
			}


			if (!f) {
				Debug.Log("err 3");
				return null;
			}
			WindCurve wgen = new WindCurve();
			wgen.name = name;

			wgen.setCurve(f2, f3);
			wgen.setParams(BASE_CURVE, speed, amplitude, duration, startLevel, endLevel);
			return wgen;
		} else if (f1[0] == 1) {

			// Each line is read as a curve name followed by exactly four numbers: amplitude,
			// duration, start level and end level. Lines with another count are skipped, as are
			// curves that fail to load.
			for (int i = 1; i < s.Length; i++) {
				s[i] = s[i].Trim();
				int h = s[i].IndexOf(" ");
				if (h > 0) {
					string name1 = s[i].Substring(0, h);
					string s2 = s[i].Substring(h);
					f2 = loadNumbers(s2);
					if (f2.Length == 4) {
						// Sub-curves get speed 0 and are evaluated through the compound curve.
						WindCurve wtest = load(path, name1, 0, f2[0], f2[1], f2[2], f2[3]);
						if (wtest != null) {
							wa.Add(wtest);
						}
					}

				}
			}
			if (wa.Count > 0) {
				WindCurve[] level = new WindCurve[wa.Count];
				for (int i = 0; i < wa.Count; i++) {
					level[i] = (WindCurve) wa[i];
				}

				WindCurve wgen = new WindCurve();
				wgen.name = name;

				wgen.baseCurves = level;

				wgen.setParams(COMPOUND_CURVE, speed, amplitude, duration, startLevel, endLevel);
				return wgen;
			}
		}
		return null;
	}




	/// <summary>
	/// Returns the lines between the &gt;desc and &lt;desc markers of the .sc file.
	/// </summary>
	public static string[] getScriptDesc(string path, string name) {
		debugWriteLn("WindCurve: loadScriptDesc: Start loading wind script file=" + name);
		string[] sa = null;
		sa = readWindData(path, name + ".sc");
		if (sa == null) {
			debugWriteLn("WindCurve: loadScriptDesc: file not found: " + path + "\\" + name + ".sc");
			return null;
		}
		return getLines(">desc", "<desc", sa);
	}

	/// <summary>
	/// Returns the text after the first space on the line that starts with &gt;name.
	/// </summary>
	public static string getScriptName(string path, string name) {
		debugWriteLn("WindCurve: loadScriptName: Start loading wind script file=" + name);
		string[] sa = null;
		sa = readWindData(path, name + ".sc");
		if (sa == null) {
			debugWriteLn("WindCurve: loadScriptDesc: file not found: " + path + "\\" + name + ".sc");
			return null;
		}
		return getParams(">name", sa);
	}

	/// <summary>
	/// The script must start with &gt;script, &gt;name and &gt;desc on its first three kept lines,
	/// followed later by &lt;desc and a &gt;windef … &lt;windef block that holds at least one line.
	/// </summary>
	public static WindScript loadScript(string path, string name) {
		WindScript ws = null; // wind script

		string[] sa = null; // all script file lines

		ArrayList wa = new ArrayList(); // wind definit
		sa = readWindData(path, name + ".sc");

		if (sa == null) {
			debugWriteLn("WindCurve: loadScript: file not found: " + path + "\\" + name + ".sc");
			return null;
		}

		int keyScript = -1;
		int keyName = -1;
		int keyDescB = -1;
		int keyDescE = -1;
		int keyWinDefB = -1;
		int keyWinDefE = -1;

		// A later repeat of a keyword overwrites its earlier position. Blank lines are kept by
		// readWindData and count toward positions, while comment-only lines do not.
		for (int i = 0; i < sa.Length; i++) {
			Debug.Log(i + ":" + sa[i]);
			if (sa[i].IndexOf(">script") == 0) {
				keyScript = i;
			}
			if (sa[i].IndexOf(">name") == 0) {
				keyName = i;
			}

			if (sa[i].IndexOf(">desc") == 0) {
				keyDescB = i;
			}
			if (sa[i].IndexOf("<desc") == 0) {
				keyDescE = i;
			}
			if (sa[i].IndexOf(">windef") == 0) {
				keyWinDefB = i;
			}
			if (sa[i].IndexOf("<windef") == 0) {
				keyWinDefE = i;
			}
		}

		if (keyScript != 0) {
			debugWriteLn("WindCurve: loadScript: script keyword missing");
			return null;
		}
		if (keyName != 1) {
			debugWriteLn("WindCurve: loadScript: name keyword missing");
			return null;
		}
		if (keyDescB != 2) {
			debugWriteLn("WindCurve: loadScript: desc keyword missing" + keyDescB);
			return null;
		}
		if (keyDescE < keyDescB + 1) {
			debugWriteLn("WindCurve: loadScript: desc end keyword missing");
			return null;
		}
		if (keyWinDefB < 1) {
			debugWriteLn("WindCurve: loadScript: winDef keyword missing");
			return null;
		}
		if (keyWinDefE <= keyWinDefB + 1) {
			debugWriteLn("WindCurve: loadScript: winDef end keyword missing");
			return null;
		}

		// Without a space the whole >name line becomes the name, because IndexOf returns -1.
		string scriptName = sa[keyName].Substring(sa[keyName].IndexOf(" ") + 1);
		scriptName = scriptName.Trim();

		string[] scriptDesc = null;
		int n = keyDescE - keyDescB - 1;
		if (n > 0) {
			scriptDesc = new string[n];
			for (int i = 0; i < n; i++) {
				scriptDesc[i] = sa[keyDescB + i + 1];
			}
		}

		string[] winDefLines = null;
		n = keyWinDefE - keyWinDefB - 1;
		if (n > 0) {
			ArrayList winDefA = new ArrayList();

			winDefLines = new string[n];
			// Each line names a .df file and may follow it with a speed and three rotation angles
			// that override the values in that file.
			for (int i = 0; i < n; i++) {
				winDefLines[i] = sa[keyWinDefB + i + 1].Trim();
				debugWriteLn("===>" + winDefLines[i]);
				string name1 = getCmd(winDefLines[i]);
				debugWriteLn("===>" + name1);

				float[] winParams = getNumParams(name1, winDefLines[i]);
				WindDef wd = loadWindDef(path, name1, winParams);
				if (wd != null) {
					winDefA.Add(wd);
				}
			}
			if (winDefA.Count > 0) {
				ws = new WindScript();
				ws.name = scriptName;
				ws.description = scriptDesc;
				ws.winDef = new WindDef[winDefA.Count];
				for (int i = 0; i < winDefA.Count; i++) {
					ws.winDef[i] = (WindDef) winDefA[i];
				}
				return ws;
			}
		}

		// If no definition loads, a script with only a description is still returned, but only if
		// a description exists. Otherwise the result is null.
		if (scriptDesc != null) {
			ws = new WindScript();
			ws.name = scriptName;
			ws.description = scriptDesc;
		}
		return ws;
	}


	/// <summary>
	/// The .df file has &gt;rotation and &gt;position lines and sections such as &gt;windGen …
	/// &lt;windGen whose header line holds numbers: the speed for windGen, the scale for windDist,
	/// and degrees then clip for windVer and windHor.
	/// </summary>
	public static WindDef loadWindDef(string path, string name, float[] @params) {
		debugWriteLn("WindCurve: loadWindDef: Start loading wind definition file=" + name);
		string[] sa = null;

		ArrayList wdefA = new ArrayList();

		sa = readWindData(path, name + ".df");
		if (sa == null) {
			debugWriteLn("WindCurve: loadWindDef: no lines read");
			return null;
		}
		float[] rot = getNumParams(">rotation", sa);
		if (rot == null || rot.Length != 3) {
			debugWriteLn("WindCurve: loadWindDef: >rotation x y z missing " + (rot == null ? 0 : rot.Length) + "");
		}

		// A missing or short rotation is only logged and is then padded with zeros.
		rot = expandNumbers(3, rot);
		// Script parameters replace rotation components one by one, so a line with only a speed
		// keeps the rotation from the file.
		if (@params != null) {
			if (@params.Length > 1) {
				rot[0] = @params[1];
			}
			if (@params.Length > 2) {
				rot[1] = @params[2];
			}
			if (@params.Length > 3) {
				rot[2] = @params[3];
			}
		}

		float[] pos = getNumParams(">position", sa);
		if (pos == null || pos.Length != 3) {
			debugWriteLn("WindCurve: loadWindDef: >pos x y z missing " + (pos == null ? 0 : pos.Length) + "");
		}
		pos = expandNumbers(3, pos);


		float[] gen = getNumParams(">windGen", sa);
		float[] mask = getNumParams(">windMask", sa);
		float[] distP = getNumParams(">windDist", sa);
		float[] verP = getNumParams(">windVer", sa);
		float[] horP = getNumParams(">windHor", sa);

		string[] winGenS = getLines(">windGen", "<windGen", sa);
		string[] winMaskS = getLines(">windMask", "<windMask", sa);
		string[] winDistS = getLines(">windDist", "<windDist", sa);
		string[] winVerS = getLines(">windVer", "<windVer", sa);
		string[] winHorS = getLines(">windHor", "<windHor", sa);

		// A generator header with at least one number is required. The other sections need their
		// numbers only if their body is present.
		if (gen == null || gen.Length < 1) {
			debugWriteLn("WindCurve: loadWindDef: winGen <1 params");
			return null;
		}
		if (winDistS != null && distP.Length < 1) {
			debugWriteLn("WindCurve: loadWindDef: winDist <1 params");
			return null;
		}
		if (winVerS != null && verP.Length < 2) {
			debugWriteLn("WindCurve: loadWindDef: winVert <2 params");
			return null;
		}
		if (winHorS != null && horP.Length < 2) {
			debugWriteLn("WindCurve: loadWindDef: winHor <2 params");
			return null;
		}

		if (winGenS != null) {
			WindDef wdef = new WindDef();
			wdef.name = name;

			// Converts degrees to radians, and the Z angle is negated.
			wdef.windRotVec = new Vector3(rot[0] / 180f * Mathf.PI, rot[1] / 180f * Mathf.PI, -rot[2] / 180f * Mathf.PI);
			wdef.windPos = new Vector3(pos[0], pos[1], pos[2]);
			wdef.winGen = loadFromStrings(path, winGenS);
			wdef.winMask = loadFromStrings(path, winMaskS);
			wdef.winDist = loadFromStrings(path, winDistS);
			wdef.winVer = loadFromStrings(path, winVerS);
			wdef.winHor = loadFromStrings(path, winHorS);

			if (wdef.winGen != null) debugWriteLn("*************************** wdef.winGen is NOT NULL");

			if (winGenS != null) {
				debugWriteLn("***************************winGen is NOT NULL");
				// The speed from the script line takes precedence over the number on the >windGen
				// header.
				if (@params != null) {
					wdef.winGenSpeed = @params[0];
				} else {
					wdef.winGenSpeed = gen[0];
				}
			}
			if (winDistS != null) {
				wdef.winDistScale = distP[0];
			}
			if (winVerS != null) {
				wdef.winVerDeg = verP[0];
			}
			if (winVerS != null) {
				wdef.winVerClip = verP[1];
			}
			if (winHorS != null) {
				wdef.winHorDeg = horP[0];
			}
			if (winHorS != null) {
				wdef.winHorClip = horP[1];
			}

			debugWriteLn("WindCurve: loadWindDef: Loaded wind definition file=" + name + ".txt");
			return wdef;
		}

		debugWriteLn("WindCurve: loadWindDef: *** Failed to load wind definition file=" + name + ".txt");
		return null;
	}

	/// <summary>
	/// Each line reads as a curve name followed by speed, amplitude, duration, start level, end
	/// level, distance and repeat flag. A line with fewer than five numbers makes the whole section
	/// null, and curves that fail to load are dropped.
	/// </summary>
	private static WindCurve[] loadFromStrings(string path, string[] cmd) {
		if (cmd == null) {
			return null;
		}
		ArrayList wa = new ArrayList();

		for (int i = 0; i < cmd.Length; i++) {
			string name = getCmd(cmd[i]);

			float[] f = getNumParams(name, cmd[i]);
			if (f == null || f.Length < 5) {
				debugWriteLn("WindCurve: loadFromStrings: params<4 line=" + cmd[i]);
				return null;
			}
			// The missing distance and repeat flag become 0, so the curve starts at offset 0 and
			// wraps.
			f = expandNumbers(7, f);
			debugWriteLn("WindCurve: loadFromStrings: " + name + " " + f[0] + " " + f[0] + " " + f[2] + " " + f[3] + " " + f[4] + " " + f[5] + " " + f[6]);

			WindCurve wc = load(path, name, f[0], f[1], f[2], f[3], f[4], f[5], f[6]);
			if (wc != null) {
				wa.Add(wc);
			}
		}
		if (wa.Count == 0) {
			return null;
		}
		WindCurve[] wcs = new WindCurve[wa.Count];
		for (int i = 0; i < wa.Count; i++) {
			wcs[i] = (WindCurve) wa[i];
		}
		return wcs;
	}

	/// <summary>
	/// Returns the text before the first space, or the whole string if it has none. A null input
	/// ends in the catch and returns null.
	/// </summary>
	private static string getCmd(string s) {
		try {
			if (s.IndexOf(" ") == -1) {
				return s;
			}
			s = s.Substring(0, s.IndexOf(" ")).Trim();
			return s;
		} catch (Exception ex) {
		}
		return null;
	}

	/// <summary>
	/// Matches only when the line begins with the key. The numbers come from the text after the
	/// first space, and null is returned if there is no space.
	/// </summary>
	public static float[] getNumParams(string key, string line) {
		if (line.IndexOf(key) == 0) {
			string t;
			t = line;

			t = t.Trim();
			if (t.IndexOf(" ") == -1) {
				return null;
			}

			t = t.Substring(t.IndexOf(" ") + 1);
			t = t.Trim();

			return loadNumbers(t);
		}
		return null;
	}

	private static string getParams(string key, string[] lines) {
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].IndexOf(key) == 0) {
				string t;
				t = lines[i];
				t = t.Trim();

				t = t.Substring(t.IndexOf(" ") + 1);
				t = t.Trim();
				return t;
			}
		}
		return null;
	}

	private static float[] getNumParams(string key, string[] lines) {
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].IndexOf(key) == 0) {
				string t;
				t = lines[i];
				t = t.Trim();

				t = t.Substring(t.IndexOf(" ") + 1);
				t = t.Trim();

				return loadNumbers(t);
			}
		}
		return null;
	}

	private static string[] getLines(string key1, string key2, string[] lines) {
		int i1 = -1;
		int i2 = -1;
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].IndexOf(key1) == 0) {
				i1 = i;
			}
			if (lines[i].IndexOf(key2) == 0) {
				i2 = i;
			}
		}
		if (i1 < 0) {
			return null;
		}
		int n = i2 - i1 - 1;
		if (n > 0) {
			string[] t = new string[n];
			for (int i = 0; i < n; i++) {
				t[i] = lines[i1 + i + 1];
			}
			return t;
		}
		return null;
	}

	/// <summary>
	/// Always returns exactly num values and treats num ≤ 0 as 100. Example: num 3 with {5} gives
	/// {5,0,0}, and {1,2,3,4} is cut to {1,2,3}.
	/// </summary>
	public static float[] expandNumbers(int num, float[] f) {
		if (num <= 0) {
			num = 100;
		}
		float[] fa = new float[num];
		for (int i = 0; i < num; i++) {
			fa[i] = 0f;
		}
		if (f == null || f.Length == 0) {
			return fa;
		}
		for (int i = 0; i < num && i < f.Length; i++) {
			fa[i] = f[i];
		}
		return fa;
	}

	/// <summary>
	/// Splits on spaces and commas and drops text after //. A token that fails to parse becomes 0,
	/// and an input with no tokens gives null. Example: "1.5f, 2 x" gives {1.5, 2, 0}.
	/// </summary>
	public static float[] loadNumbers(string s) {
		float[] f = null;
		ArrayList flist = new ArrayList();
		string t;
		try {
			t = s.Trim();
			if (t.Length != 0) {
				int i = t.IndexOf("//");
				if (i != 0) {
					if (i > 0) {
						t = t.Substring(0, i);
					}
					char[] cs = {' ', ','};
					string[] s1 = t.Split(cs, StringSplitOptions.RemoveEmptyEntries);
					if (s1 != null) {
						for (i = 0; i < s1.Length; i++) {
							flist.Insert(i, s1[i]);
						}
					}
				}
			}
		} catch (Exception ex) {
		}
		int n = flist.Count;
		if (n == 0) {
			f = null;
			return null;
		}
		f = new float[n];
		for (int i = 0; i < n; i++) {
			string s1 = (string) flist[i];
			f[i] = 0f;
			try {
				if (s1.EndsWith("f")) {
					s1 = s1.Substring(0, s1.Length - 1);
				}
				// The invariant culture keeps the period as the decimal separator whatever the
				// system locale is.
				f[i] = System.Single.Parse(s1, System.Globalization.CultureInfo.InvariantCulture);

			} catch (Exception ex) {
			}
		}
		return f;
	}

	/// <summary>
	/// Loads the text through Unity's Resources.Load at path/name. It returns trimmed lines with
	/// whole-line comments removed and trailing comments cut, and returns null if nothing remains.
	/// </summary>
	public static string[] readWindData(string path, string name) {

		string s = path + "/" + name;
		System.Collections.Generic.List<string> wa = new System.Collections.Generic.List<string>();

		TextAsset txt = (TextAsset) Resources.Load(s, typeof (TextAsset));


		if (txt == null) {
			Debug.Log("**** readWindData - file not found: " + s);
			return null;
		}

		StringReader sr = new StringReader(txt.text); // read file frome string

		if (sr == null) {
			// if no file
			return null;
		}

		string line;
		while ((line = sr.ReadLine()) != null) {
			line = line.Trim();
			if (line.IndexOf("//") == 0) {
				continue;
			}
			// Text after an inline comment is removed, but spaces left before the // are not
			// trimmed again.
			if (line.IndexOf("//") > 0) {
				line = line.Substring(0, line.IndexOf("//"));
			}
			wa.Add(line);
		}
		if (wa.Count == 0) {
			return null;
		}
		string[] sa = wa.ToArray();
		return sa;

	}


	/// <summary>
	/// Each nested sub-curve is printed with three more spaces of prefix.
	/// </summary>
	public virtual void  print(string s) {
		if (s == null) {
			s = string.Empty;
		}
		debugWriteLn(s + " WindCurve name=" + name + " type=" + type + " spd=" + _speed + " amp=" + amplitude + " dur=" + duration + " sl=" + startLevel + " el=" + endLevel + " dist=" + distance + " noRepeat=" + noRepeat);
		if (_type == BASE_CURVE) {
			debugWrite(s + " ind=");
			for (int i = 0; i < ind1.Length; i++) {
				debugWrite(ind1[i] + " ");
			}
			debugWriteLn(string.Empty);
			debugWrite(s + " dat=");
			for (int i = 0; i < dat1.Length; i++) {
				debugWrite(dat1[i] + " ");
			}
			debugWriteLn(string.Empty);
		} else if (_type == COMPOUND_CURVE) {
			for (int i = 0; i < wb.Length; i++) {
				wb[i].print(s + "   ");
			}
		} else {
			debugWriteLn(s + " Error: wrong type");
		}
	}




	public static string windPath = "wind";

	static void  Main(string[] args) {
	}

	/// <summary>
	/// Loads the resource script1 from the wind folder and prints it if the load succeeds.
	/// </summary>
	public virtual void  loadTest() {
		WindScript ws = loadScript("wind", "script1");
		if (ws == null) {
			return;
		}
		debugWriteLn("ws LOADED ==================");
		ws.print();
	}

	private static void  debugWrite(string s) {
		if (line == null) {
			line = s;
		} else {
			line += s;
		}
	}

	/// <summary>
	/// Prepends any text buffered by debugWrite and empties the buffer.
	/// </summary>
	private static void  debugWriteLn(string s) {
		if (line != null) {
			s = line + s;
			line = null;
		}
	}
}
