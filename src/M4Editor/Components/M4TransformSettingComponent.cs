/*
 * Keeps an editable element's placement in step with its stored M4TransformSettingData across the
 * editor's view states. The data is fetched lazily from a sibling M4ObjectDataBase. Setters write
 * into it and then call UpdateData, or UpdateChildData for flags that affect descendants;
 * UpdateData picks parent, transform set and layer from SwitchEditorView.ViewState.
 * UpdateTransformData runs the other way, copying the live local transform back into the data set
 * that view edits, or snapping the transform back to stored values.
 */
using Battlehub.RTCommon;
using Battlehub.RTGizmos;
using UnityEngine;

namespace M4Editor.Components
{
	public class M4TransformSettingComponent : MonoBehaviour, IPivot, IRuntimeUndo, ITransform
	{
		/// <summary>
		/// Child that UpdateData offsets by the negated pivot, so the stored pivot point lands on
		/// this transform's origin; pivot (1, 0, 2) puts it at local (-1, 0, -2).
		/// </summary>
		public GameObject PivotObj;
		private M4ObjectData objData;
		private M4TransformSettingData tsData;
		public GameObject displayOnLostGameObject;
		protected GameObject displayOnLostInstance;

		ViewType ViewState
		{
			get { return SwitchEditorView.ViewState; }
		}

		/// <summary>
		/// Cached after the first read. If no M4ObjectDataBase is present, the member access
		/// throws, the exception is swallowed, and a fresh M4ObjectData is cached and used from
		/// then on.
		/// </summary>
		M4ObjectData ObjectData
		{
			get
			{
				if (objData == null)
				{
					try { objData = GetComponent<M4ObjectDataBase>().ObjectData; }
					catch { objData = new M4ObjectData(); }
				}
				return objData;
			}
			set { objData = value; }
		}

		/// <summary>
		/// Same lazy cache as ObjectData. A fallback M4TransformSettingData belongs to no
		/// M4ObjectDataBase, so edits then go only to this cached object.
		/// </summary>
		M4TransformSettingData TransformSettingData
		{
			get
			{
				if (tsData == null)
				{
					try { tsData = GetComponent<M4ObjectDataBase>().TransformSettingData; }
					catch { tsData = new M4TransformSettingData(); }
				}
				return tsData;
			}
			set { tsData = value; }
		}

		#region Method

		/// <summary>
		/// GetComponentsInChildren includes this object and active descendants only, so a flag
		/// change re-runs UpdateData here and on every active nested element.
		/// </summary>
		public void UpdateChildData()
		{
			foreach (var item in GetComponentsInChildren<M4TransformSettingComponent>())
			{
				item.UpdateData();
			}
		}

		public void UpdateData()
		{
			M4TransformSettingData _tsData = TransformSettingData;
			// Stays null when parent_object is empty or no object of that name is found; the panel
			// chosen below for the view is then the parent.
			GameObject targetObject = null;
			if (!string.IsNullOrEmpty(_tsData.parent_object))
			{
				// An element without a parent counts as a name mismatch. When
				// the name does not match, the first scene object found by name is used, and the
				// world position is kept while re-parenting.
				if (transform.parent != null && transform.parent.name == _tsData.parent_object)
				{
					targetObject = transform.parent.gameObject;
				}
				else
				{
					// GameObject.Find searches only active objects. On a miss, the current parent
					// is not changed here and targetObject stays null.
					targetObject = GameObject.Find(_tsData.parent_object);
					if (targetObject != null)
						transform.SetParent(targetObject.transform, true);
				}
			}
			// GetComponentsInParent lists this component first and the farthest ancestor last. So
			// tsdata is the topmost element, and its M4ModuleSetting360VideoComponent decides the
			// 360 cases below.
			M4TransformSettingComponent[] tsdatas = transform.GetComponentsInParent<M4TransformSettingComponent>();
			M4TransformSettingComponent tsdata = null;
			if (tsdatas.Length > 0)
			{
				tsdata = tsdatas[tsdatas.Length - 1];
			}
			// Default destination: the hidden panel on the HideObject layer, kept by every branch
			// below that does not override it.
			string _layerName = "HideObject";
			Transform _parent = M4SceneManager.ins._HidePanel;

			// True only if this element and every ancestor element have Default_display true; for
			// example, root true, parent false, self true gives false.
			bool _objDisplay = true;
			foreach (var t in tsdatas)
			{
				if (t.Default_display == false)
				{
					_objDisplay = false;
				}
			}
			switch (ViewState)
			{
				// UI and non-UI elements both go under _2DPanel here; only the layer differs.
				// Placement uses the base position, rotation, scale and pivot.
				case ViewType.OnLostTarget:
					if (_objDisplay && _tsData.display_on_lost == true) //原始顯示與視圖未展開
					{
						if (_tsData.set_as_ui) //UI
						{
							_parent = M4SceneManager.ins._2DPanel;
							_layerName = "M4UI";
						}
						else
						{
							_parent = M4SceneManager.ins._2DPanel;
							_layerName = "2DObject";
						}
					}
					// A 360 root overrides the choice above and hides the element whatever its
					// flags are.
					if (tsdata.GetComponent<M4ModuleSetting360VideoComponent>()) //360總節點
					{
						_parent = M4SceneManager.ins._HidePanel;
						_layerName = "HideObject";
					}
					Method.SetTransform(gameObject, (targetObject == null) ? _parent : targetObject.transform, _tsData.position, _tsData.rotation, _tsData.scale);
					if (PivotObj)
					{
						PivotObj.transform.localPosition = new Vector3(-_tsData.pivot.x, -_tsData.pivot.y, -_tsData.pivot.z);
					}
					break;
				case ViewType.OnTarget:
					// Only displayed elements that allow on-target mode leave the hidden panel. UI
					// ones keep the base set, or stay hidden under a 360 root. Non-UI ones move to
					// _3DPanel with the on-target set.
					if (_objDisplay == true && _tsData.allow_on_target == true) //原始顯示與視圖未展開
					{
						if (_tsData.set_as_ui) //UI
						{
							if (tsdata.GetComponent<M4ModuleSetting360VideoComponent>()) //360總節點
							{
								_parent = M4SceneManager.ins._HidePanel;
								_layerName = "HideObject";
							}
							else
							{
								_parent = M4SceneManager.ins._2DPanel;
								_layerName = "M4UI";
							}
							Method.SetTransform(gameObject, (targetObject == null) ? _parent : targetObject.transform, _tsData.position, _tsData.rotation, _tsData.scale);
							if (PivotObj)
							{
								PivotObj.transform.localPosition = new Vector3(-_tsData.pivot.x, -_tsData.pivot.y, -_tsData.pivot.z);
							}
						}
						else
						{
							_parent = M4SceneManager.ins._3DPanel;
							_layerName = "3DObject";
							Method.SetTransform(gameObject, (targetObject == null) ? _parent : targetObject.transform, _tsData.position_on_target, _tsData.rotation_on_target, _tsData.scale_on_target);
							if (PivotObj)
							{
								PivotObj.transform.localPosition = new Vector3(-_tsData.pivot_on_target.x, -_tsData.pivot_on_target.y, -_tsData.pivot_on_target.z);
							}
						}
					}
					else
					{
						// The element stays on HideObject, but it is still placed with the
						// on-target set.
						Method.SetTransform(gameObject, (targetObject == null) ? _parent : targetObject.transform, _tsData.position_on_target, _tsData.rotation_on_target, _tsData.scale_on_target);
						if (PivotObj)
						{
							PivotObj.transform.localPosition = new Vector3(-_tsData.pivot_on_target.x, -_tsData.pivot_on_target.y, -_tsData.pivot_on_target.z);
						}
					}
					break;
				case ViewType.On360:
					// Only displayed elements under a 360 root become visible. UI ones get M4UI;
					// others get the 360 layer, which UpdateTransformData checks before recording.
					if (_objDisplay && tsdata.GetComponent<M4ModuleSetting360VideoComponent>()) //原始顯示與視圖未展開 && 360內容
					{
						if (_tsData.set_as_ui) //UI
						{
							_parent = M4SceneManager.ins._2DPanel;
							_layerName = "M4UI";
						}
						else
						{
							_parent = M4SceneManager.ins._2DPanel;
							_layerName = "360";
						}
					}
					// With no AR engine the base set is used, and with any other engine the
					// on-target set; UpdateTransformData's On360 branch records into the same set.
					if (DataManager.ins.EditM4.arEngine == M4AREngine.None)
					{
						Method.SetTransform(gameObject, (targetObject == null) ? _parent : targetObject.transform, _tsData.position, _tsData.rotation, _tsData.scale);
						if (PivotObj)
						{
							PivotObj.transform.localPosition = new Vector3(-_tsData.pivot.x, -_tsData.pivot.y, -_tsData.pivot.z);
						}
					}
					else
					{
						Method.SetTransform(gameObject, (targetObject == null) ? _parent : targetObject.transform, _tsData.position_on_target, _tsData.rotation_on_target, _tsData.scale_on_target);
						if (PivotObj)
						{
							PivotObj.transform.localPosition = new Vector3(-_tsData.pivot_on_target.x, -_tsData.pivot_on_target.y, -_tsData.pivot_on_target.z);
						}
					}
					break;
				default:
					break;
			}

			// Battlehub 物件的動態設置
			var gizmo = GetComponent<BaseGizmo>();
			// HideObject disables the gizmo. Otherwise the gizmo follows
			// M4ElementColDataComponent.Enable, and without that component its state is left as it
			// was.
			if (gizmo != null)
			{
				if (_layerName == "HideObject")
				{
					gizmo.enabled = false;
				}
				else
				{
					var colComp = GetComponent<M4ElementColDataComponent>();
					if (colComp != null)
					{
						gizmo.enabled = colComp.Enable;
					}
				}
			}

			#region SetLayer
			transform.gameObject.layer = LayerMask.NameToLayer(_layerName);
			// GetChild(0) throws when this object has no children, so each element needs at least
			// one child; that first child gets the same layer name.
			transform.GetChild(0).ChangeLayersRecursively(_layerName);
			#endregion
		}

		public void UpdateTransformData()
		{
			// Inactive elements are skipped.
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			// Reads the field, not the lazy property, so nothing happens until
			// TransformSettingData has been accessed once.
			if (tsData != null)
			{
				switch (ViewState)
				{
					case ViewType.OnTarget:
						// On target, UI elements are snapped back to their base values, so moving
						// them there changes nothing. Non-UI elements record into the on-target
						// set.
						if (tsData.set_as_ui) //UI物件進行原點紀錄
						{
							transform.localPosition = tsData.position;
							transform.localRotation = Quaternion.Euler(tsData.rotation);
							transform.localScale = tsData.scale;
						}
						else //非UI進行local紀錄
						{
							tsData.position_on_target = transform.localPosition;
							// Rotation is written only when it changed. A stored (0, -90, 0) reads
							// back as eulerAngles (0, 270, 0), but the quaternion comparison
							// treats them as equal, so the stored angles survive.
							if (transform.localRotation != Quaternion.Euler(tsData.rotation_on_target))
							{
								tsData.rotation_on_target = transform.localRotation.eulerAngles;
							}
							tsData.scale_on_target = transform.localScale;
						}
						break;
					case ViewType.OnLostTarget:
						tsData.position = transform.localPosition;
						if (transform.localRotation != Quaternion.Euler(tsData.rotation))
						{
							tsData.rotation = transform.localRotation.eulerAngles;
						}
						tsData.scale = transform.localScale;
						break;
					case ViewType.On360:
						switch (DataManager.ins.EditM4.arEngine)
						{
							case M4AREngine.None:
								// Only elements that UpdateData put on the 360 layer are recorded;
								// the rest are reset to stored values. No AR engine means the base
								// set and any other engine the on-target set, matching UpdateData.
								if (transform.gameObject.layer == LayerMask.NameToLayer("360"))
								{
									tsData.position = transform.localPosition;
									if (transform.localRotation != Quaternion.Euler(tsData.rotation))
									{
										tsData.rotation = transform.localRotation.eulerAngles;
									}
									tsData.scale = transform.localScale;
								}
								else
								{
									transform.localPosition = tsData.position;
									transform.localRotation = Quaternion.Euler(tsData.rotation);
									transform.localScale = tsData.scale;
								}
								break;
							default:
								if (transform.gameObject.layer == LayerMask.NameToLayer("360"))
								{
									tsData.position_on_target = transform.localPosition;
									if (transform.localRotation != Quaternion.Euler(tsData.rotation_on_target))
									{
										tsData.rotation_on_target = transform.localRotation.eulerAngles;
									}
									tsData.scale_on_target = transform.localScale;
								}
								else
								{
									transform.localPosition = tsData.position_on_target;
									transform.localRotation = Quaternion.Euler(tsData.rotation_on_target);
									transform.localScale = tsData.scale_on_target;
								}
								break;
						}
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Descendants read this flag when they work out visibility, so the setter refreshes the
		/// whole subtree.
		/// </summary>
		public bool Default_display
		{
			get { return TransformSettingData.default_display; }
			set
			{
				TransformSettingData.default_display = value;
				UpdateChildData();
			}
		}

		/// <summary>
		/// 允許物件在視角被鎖定時設置成視角鎖定後的模式(是否為UI將依據設定值為主,但原點將使用鎖定時的設定值)
		/// </summary>
		public bool Allow_on_target
		{
			get { return TransformSettingData.allow_on_target; }
			set
			{
				TransformSettingData.allow_on_target = value;
				UpdateChildData();
			}
		}

		/// <summary>
		/// 在視角未被鎖定時允許物件偏離原始位置進行顯示
		/// </summary>
		public bool Display_on_lost
		{
			get { return TransformSettingData.display_on_lost; }
			set
			{
				TransformSettingData.display_on_lost = value;
				UpdateChildData();
			}
		}

		/// <summary>
		/// 設定父物件的名字
		/// </summary>
		public string Parent_object
		{
			get
			{
				// The getter also writes: it overwrites the stored name with the current parent's
				// name, or an empty string at the root, so reading it syncs the data to the
				// hierarchy.
				TransformSettingData.parent_object = transform.parent != null ? transform.parent.name : "";
				return TransformSettingData.parent_object;
			}
			set
			{
				// Re-runs UpdateData on the subtree. That re-parents to the first active object
				// with this name and keeps the world position.
				TransformSettingData.parent_object = value;
				UpdateChildData();
			}
		}

		/// <summary>
		/// 設置為Ui
		/// </summary>
		public bool Set_as_ui
		{
			get { return TransformSettingData.set_as_ui; }
			set
			{
				TransformSettingData.set_as_ui = value;
				UpdateChildData();
			}
		}

		/// <summary>
		/// 目標上顯示的偏移座標
		/// </summary>
		public Vector3 Position
		{
			get { return TransformSettingData.position; }
			set
			{
				TransformSettingData.position = value;
				UpdateData();
			}
		}

		/// <summary>
		/// 目標上顯示的偏移角度
		/// </summary>
		public Vector3 Rotation
		{
			get { return TransformSettingData.rotation; }
			set
			{
				TransformSettingData.rotation = value;
				UpdateData();
			}
		}

		/// <summary>
		/// 目標上顯示的偏移縮放
		/// </summary>
		public Vector3 Scale
		{
			get { return TransformSettingData.scale; }
			set
			{
				TransformSettingData.scale = value;
				UpdateData();
			}
		}

		/// <summary>
		/// Applied as the negated local position of PivotObj in views that use the base set;
		/// Pivot_on_target does the same for the on-target set.
		/// </summary>
		public Vector3 Pivot
		{
			get { return TransformSettingData.pivot; }
			set
			{
				TransformSettingData.pivot = value;
				UpdateData();
			}
		}

		/// <summary>
		/// Vector setters refresh only this object, not its children, unlike the flag setters.
		/// </summary>
		public Vector3 Position_on_target
		{
			get { return TransformSettingData.position_on_target; }
			set
			{
				TransformSettingData.position_on_target = value;
				UpdateData();
			}
		}

		public Vector3 Rotation_on_target
		{
			get { return TransformSettingData.rotation_on_target; }
			set
			{
				TransformSettingData.rotation_on_target = value;
				UpdateData();
			}
		}

		public Vector3 Scale_on_target
		{
			get { return TransformSettingData.scale_on_target; }
			set
			{
				TransformSettingData.scale_on_target = value;
				UpdateData();
			}
		}

		public Vector3 Pivot_on_target
		{
			get { return TransformSettingData.pivot_on_target; }
			set
			{
				TransformSettingData.pivot_on_target = value;
				UpdateData();
			}
		}

		public Vector3 GetPivotOffset
		{
			get { return Vector3.zero; }
		}

		protected void SpawnDisplayOnLostGameObject()
		{
		}

		protected void OnDestroy()
		{
			// displayOnLostInstance is destroyed together with this component.
			if (displayOnLostInstance != null)
			{
				Destroy(displayOnLostInstance);
			}
		}

		#endregion Method

		#region Undo

		public void OnBeginRegisterCreateObject()
		{
			SpawnDisplayOnLostGameObject();
			// Creation is registered with undo only while Display_on_lost is true, whereas the
			// destroy hooks below only check that the instance exists.
			if (Display_on_lost)
			{
				RuntimeUndo.BeginRegisterCreateObject(displayOnLostInstance);
			}
		}

		public void OnRegisterCreateObject()
		{
			if (Display_on_lost)
			{
				RuntimeUndo.RegisterCreatedObject(displayOnLostInstance);
			}
		}

		public void OnBeginDestroyObject()
		{
			if (displayOnLostInstance != null)
			{
				RuntimeUndo.BeginDestroyObject(displayOnLostInstance);
			}
		}

		public void OnDestroyObject()
		{
			if (displayOnLostInstance != null)
			{
				RuntimeUndo.DestroyObject(displayOnLostInstance);
			}
		}

		#endregion Undo
	}
}
