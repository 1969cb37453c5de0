using UnityEngine;
using RalvoTor.Utilities;

/// <summary>
/// Renderer toggled globally; in builds every proxy hides itself on enable.
/// </summary>
public class RalvoTorProxy : RalvoTorMonoBase {

	private static RalvoTorProxy[] proxies;
	private static bool _allProxyVisible = true;
	public static bool AllProxyVisible {
		
		get {
			return _allProxyVisible;
		}

		// Setting the flag also pushes it to every active proxy in the scene.
		set {
			_allProxyVisible = value;
			proxies = FindObjectsOfType<RalvoTorProxy>();
			if(proxies != null) {
				for(int i = 0; i < proxies.Length; i ++) {
					proxies[i].Visible = _allProxyVisible;
				}
			}
		}
	}

	private bool _visible;
	private bool Visible {
		get {
			return _visible;
		}

		set {
			_visible = value;
			// Objects without a renderer just store the flag.
			if(CachedRenderer) {
				CachedRenderer.enabled = _visible;
			}
		}
	}


	protected override void OnEnable() {
		base.OnEnable();
		// In the editor the global flag is applied; outside the editor the proxy is always
		// hidden.
		if(Application.isEditor) {
			Visible = _allProxyVisible;
		}
		else {
			Visible = false;
		}
	}

}
