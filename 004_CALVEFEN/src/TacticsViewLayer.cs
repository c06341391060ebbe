/*
 * Supplies helpers for the player's tactics view. A camera helper pans and zooms within a box of
 * scene limits. A turret manager tracks placed turrets per resource name and enforces per-name
 * caps. A slide manager turns a touch drag into a line in the world for an airstrike. A click
 * detector tells a tap from a drag. Touch sequence numbers link these together: a sequence of 0
 * means no touch, and a change in sequence means the finger was lifted or a new touch began.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVEFEN.Gui;
using UnityEngine;
using System.Collections;
using CALVEFEN;
using CALVEFEN.Input;
using EventSystem;

public partial class PlayerController
{
	public partial class TacticsViewLayer : GuiLayer
	{
		public enum State
		{
			Begin,
			End,
			Ended,

			SelectStayStation,

			UseProp,

			SelectSlide,

			PlaceTurret,
			DeleteTurret,
			DirectionTurret,

			BeginTurret,
			EndTurret,
			EndedTurret,
		};

		public partial class TacticsCamera
		{
			/// <summary> 移动屏幕方法 </summary>
			/// <param name="offset">几倍屏幕宽度/高度</param>
			public void OffsetScreen(Vector3 offset)
			{
				// X pans along the camera's right vector. Y pans along its up vector flattened
				// onto the ground plane, so a tilted camera moves horizontally rather than towards
				// the scene. Z zooms by lowering the field of view, clamped between MinCameraFov
				// and MaxCameraFov.
				Vector3 pos = Vector3.zero;
				if (offset.x != 0f)
				{
					pos += m_camera.transform.right * offset.x * TacticsCamera.ScrollScreenFactor;
				}
				if (offset.y != 0f)
				{
					Vector3 v = new Vector3(m_camera.transform.up.x, 0f, m_camera.transform.up.z).normalized;
					pos += v * offset.y * TacticsCamera.ScrollScreenFactor;
				}
				if (pos != Vector3.zero)
				{
					// The new position is clamped into the scene box, so panning past an edge
					// stops at the limit.
					m_camera.transform.position = ClampSceneLimiter(m_camera.transform.position + pos);
				}
				if (offset.z != 0f)
				{
					float fov = m_camera.camera.fieldOfView - offset.z * TacticsCamera.ScaleScreenFactor;
					m_camera.camera.fieldOfView = Mathf.Clamp(fov, MinCameraFov, MaxCameraFov);
				}
			}

			private Vector3 ClampSceneLimiter(Vector3 pos)
			{
				// Clamps each axis independently into the box between m_minLimiter and
				// m_maxLimiter.
				return new Vector3(Mathf.Clamp(pos.x, m_minLimiter.x, m_maxLimiter.x),
					Mathf.Clamp(pos.y, m_minLimiter.y, m_maxLimiter.y),
					Mathf.Clamp(pos.z, m_minLimiter.z, m_maxLimiter.z));
			}

			public Camera Camera
			{
				get { return m_camera; }
			}
		}

		[Serializable]
		public class TurretLimit
		{
			/// <summary>
			/// Matched against PropItem.ResName; a negative Limit disables the cap for that name.
			/// </summary>
			public string Name;

			public int Limit;
		}

		public class TurretManager
		{
			public Action<Turret> OnCreate;

			/// <summary>
			/// Turret lists keyed by resource name; destroyed turrets can linger here until Cleanup
			/// or RemoveTurret runs.
			/// </summary>
			private Dictionary<string, List<Turret>> m_turrets = new Dictionary<string, List<Turret>>();

			public void Create(PropItem item, Vector3 pos, Vector3 normal, IEnumerable<TurretLimit> limits)
			{
				var prefab = Resources.Load(item.ResName) as GameObject;
				var obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
				var turret = obj.GetComponent<Turret>();
				turret.Team = Team.Player;
				turret.ModifyProperties(item.PropertyDic);
				turret.Move(pos, normal);
				List<Turret> instances;
				if (!m_turrets.TryGetValue(item.ResName, out instances))
				{
					instances = new List<Turret>();
					m_turrets.Add(item.ResName, instances);
				}
				// Destroyed turrets are purged before counting so they do not take up slots under
				// the cap.
				Cleanup();
				if (limits != null)
				{
					var limit = limits.Where(l => l.Name == item.ResName).FirstOrDefault();
					if (limit != null && limit.Limit >= 0)
					{
						// Oldest turrets (index 0) are destroyed until there is room, so with
						// Limit 3 and three turrets one is destroyed and the new one makes three.
						// The body never edits the list itself, so the loop ends only when
						// DestroySelf leads to the turret leaving this list, as RemoveTurret does.
						// The Count > 0 guard stops the loop on an empty list when Limit is 0.
						while (instances.Count > 0 && instances.Count >= limit.Limit)
						{
							instances[0].DestroySelf();
						}
					}
				}
				instances.Add(turret);
				turret.EnableHint(2f);
				if (OnCreate != null)
					OnCreate(turret);
			}

			/// <summary>
			/// Same flow as Create, but it also flags the turret's close UI to show and returns the
			/// new turret.
			/// </summary>
			public Turret CreateTurret(TurretItem item, Vector3 pos, Vector3 normal, IEnumerable<TurretLimit> limits)
			{
				var prefab = Resources.Load(item.ResName) as GameObject;
				var obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
				Turret turret = obj.GetComponent<Turret>();
				turret.Team = Team.Player;
				UITurretClose ui = obj.GetComponentInChildren<UITurretClose>();
				if (ui)
					ui.bNeedShow = true;
				turret.ModifyProperties(item.PropertyDic);
				turret.Move(pos, normal);
				List<Turret> instances;
				if (!m_turrets.TryGetValue(item.ResName, out instances))
				{
					instances = new List<Turret>();
					m_turrets.Add(item.ResName, instances);
				}
				Cleanup();
				if (limits != null)
				{
					var limit = limits.Where(l => l.Name == item.ResName).FirstOrDefault();
					if (limit != null && limit.Limit >= 0)
					{
						while (instances.Count > 0 && instances.Count >= limit.Limit)
						{
							instances[0].DestroySelf();
						}
					}
				}
				instances.Add(turret);
				turret.EnableHint(2f);
				if (OnCreate != null)
				{
					OnCreate(turret);
				}

				return turret;
			}

			public void RemoveTurret(Turret target)
			{
				foreach (var instances in m_turrets.Values)
				{
					instances.RemoveAll(t => t == target);
				}
				// Empty keys are copied out with ToDictionary first, because removing from
				// m_turrets while enumerating it directly would throw.
				foreach (var pair in m_turrets.Where(t => t.Value.Count == 0).ToDictionary(pair => pair.Key, pair => pair.Value))
				{
					m_turrets.Remove(pair.Key);
				}
			}

			public IEnumerable<Turret> Turrets
			{
				// Unity's bool conversion filters out turrets whose objects were destroyed but are
				// still listed.
				get { return m_turrets.Values.SelectMany(turrets => turrets).Where(turret => (bool)turret); }
			}

			public void ShowHints(bool show)
			{
				foreach (var turret in m_turrets.Values.SelectMany(l => l).Where(t => (bool)t))
				{
					turret.SetHintEnabled(show);
				}
			}

			public void ShowHints(bool show, string ResName)
			{
				foreach (var item in m_turrets)
				{
					// Only turrets of the named resource take the requested state; all others are
					// forced off.
					bool s = show && item.Key == ResName;
					foreach (var t in item.Value)
					{
						t.SetHintEnabled(s);
					}
				}
			}

			private void Cleanup()
			{
				foreach (var instances in m_turrets.Values)
				{
					instances.RemoveAll(turret => !turret);
				}
			}
		}

		public class SlideManager
		{
			public SlideManager(TacticsViewLayer layer)
			{
				m_layer = layer;
				// The line renderer on the player's TacticsView child draws the slide; without
				// that child, construction fails.
				var trans = m_layer.m_player.transform.FindChild("TacticsView");
				if (trans)
				{
					m_tacticsView = trans.gameObject;
					m_slideLineRenderer = m_tacticsView.GetComponent<LineRenderer>();
				}
				else
				{
					throw new InvalidOperationException("No slide line renderer found in TacticsView.");
				}
			}

			public bool IsStarted
			{
				get { return m_sequence != 0; }
			}

			public bool OffsetValid
			{
				// Screen-space length in pixels: a drag from (100,100) to (200,200) is about 141
				// and fails the 150 minimum.
				get { return Vector2.Distance(m_start, m_end) >= 150f; }
			}

			public bool Start()
			{
				if (IsStarted)
				{
					return true;
				}
				if (TouchSequence == 0)
				{
					return false;
				}
				// If the ray misses the scene, the method still returns true but IsStarted stays
				// false, so the next call tries again.
				Vector3? pos = ScreenToWorldSpace(TouchPosition);
				if (pos != null)
				{
					m_sequence = TouchSequence;
					m_start = TouchPosition;
					m_end = TouchPosition;
					m_start3D = pos.Value;
					m_end3D = pos.Value;
					m_slideLineRenderer.SetPosition(0, m_start3D);
					m_slideLineRenderer.SetPosition(1, m_end3D);
				}
				return true;
			}

			public void UpdateUseTip()
			{
				var l = GameApp.Instance.LocalizationEx;
				var model = Level.Instance.ViewModelEx;
				if (model != null)
				{
					model.Context.fpsMenu.UseTip = OffsetValid ? l["Airstrike.Use.OK"] : l["Airstrike.Use.TooShort"];
					model.Context.fpsMenu.UseTipColor = OffsetValid ? Color.green : Color.red;
					// Once the touch that began the slide has ended, the tip is blanked.
					if (TouchSequence != m_sequence)
					{
						model.Context.fpsMenu.UseTip = string.Empty;
					}
				}
			}

			public bool CheckReleased()
			{
				if (!IsStarted)
				{
					return true;
				}
				// Runs before the sequence reset so the tip is cleared on the frame the finger
				// lifts.
				UpdateUseTip();
				if (TouchSequence != m_sequence)
				{
					m_sequence = 0;
					return true;
				}
				m_end = TouchPosition;
				Vector3? pos = ScreenToWorldSpace(TouchPosition);
				if (pos != null)
				{
					m_end3D = pos.Value;
					m_slideLineRenderer.SetPosition(1, m_end3D);
				}
				// False means the drag is still going on, and the line's end point follows the
				// finger.
				return false;
			}

			public void ShowSlide(bool show)
			{
				if (show)
				{
					m_tacticsView.SetActive(true);
				}
				else
				{
					m_tacticsView.SetActive(false);
				}
			}

			public void ShowValid(bool valid)
			{
				if (valid)
				{
					m_slideLineRenderer.material.color = Color.green;
				}
				else
				{
					m_slideLineRenderer.material.color = Color.red;
				}
			}

			private Vector2 TouchPosition
			{
				get { return GameApp.Instance.TouchInputData.Position; }
			}

			private int TouchSequence
			{
				get { return GameApp.Instance.TouchInputData.Sequence; }
			}

			private Vector3? ScreenToWorldSpace(Vector2 point)
			{
				// Raycasts against the scene layers; null when the point hits nothing.
				RaycastHit? hit = m_layer.Trace(point, StaticLayer.SceneMask);
				if (hit != null)
				{
					return hit.Value.point;
				}
				return null;
			}

			public void Create(PropItem item)
			{
				var prefab = Resources.Load(item.ResName) as GameObject;
				var obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
				var airstrike = obj.GetComponent<Airstrike>();
				airstrike.Team = Team.Player;
				airstrike.ModifyProperties(item.PropertyDic);
				// The airstrike gets the world start point and the full start-to-end vector, whose
				// length equals the dragged world distance.
				airstrike.SetStartPoint(m_start3D, m_end3D - m_start3D);
			}

			private TacticsViewLayer m_layer;

			private GameObject m_tacticsView;

			private LineRenderer m_slideLineRenderer;

			private int m_sequence;

			private Vector2 m_start;

			private Vector2 m_end;

			private Vector3 m_start3D;

			private Vector3 m_end3D;
		}

		private class ClickInput
		{
			public ClickInput()
			{
			}

			/// <summary>
			/// Returns the touch position when a touch ends without moving more than
			/// MoveOffsetThreshold in total, and null otherwise. Offsets add up as truncated
			/// integers, so moves of 4, 4 and 3 reach 11 and count as a drag, while moves under 1
			/// pixel add nothing.
			/// </summary>
			public Vector3? Update(TouchInputData input)
			{
				if (input.Sequence == 0)
				{
					if (m_touchSeq != 0)
					{
						bool moved = Moved;
						m_touchSeq = 0;
						m_movedOffset = 0;
						if (!moved)
						{
							return m_lastPos;
						}
					}
				}
				else
				{
					if (m_touchSeq == 0)
					{
						m_touchSeq = input.Sequence;
					}
					if (input.Offset != Vector2.zero)
					{
						m_movedOffset += (int)input.Offset.magnitude;
					}
					if (!Moved)
					{
						// Frozen once the touch counts as moved, so a reported tap uses its last
						// still position; the Vector2 converts with z = 0.
						m_lastPos = input.Position;
					}
				}
				return null;
			}

			private bool Moved
			{
				get { return m_movedOffset > MoveOffsetThreshold; }
			}

			private const int MoveOffsetThreshold = 10;

			private int m_touchSeq;

			private int m_movedOffset;

			private Vector3 m_lastPos;
		}
	}
}
