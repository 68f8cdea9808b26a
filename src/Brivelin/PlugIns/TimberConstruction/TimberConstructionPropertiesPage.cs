/*
 * Edits a wall's timber-frame settings, held as TimberConstructionProperties in Data, and draws a
 * front-view preview of the resulting grid. OnInitDialogPage fills the controls from the sibling
 * wall and layout dialog data. It also clones the timber properties of each intersecting wall into
 * PreviewIntersections, builds the grid and draws the outline. UpdateDialogData copies values
 * between controls and props in either direction and rebuilds the grid. A click in the preview
 * selects a display item whose Tag decides which settings tab is enabled and shown; the shared
 * updatingDialogData flag stops handlers from reacting while controls are filled by code. When the
 * dialog finishes without cancelling, dirty preview intersections replace the timber properties of
 * the other walls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyAEC.Materials;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.Wall;
using Brivelin.CyAEC.Elements.Layer;
using Brivelin.CyGUI.Controls;

using Brivelin.CyMath.Geo2D;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil.Collections;
using Brivelin.CyUtil.Persistance;
using Brivelin.PlugIns.TimberConstruction.Grid;

using Brivelin.CyMath;
using Brivelin.PlugIns.TimberConstruction.Resources;
using Infragistics.Win.UltraWinTabControl;

using Application = Brivelin.CyCore.Application;

namespace Brivelin.PlugIns.TimberConstruction
{
	/// <summary>
	/// Tabs are addressed by index throughout: 0 common, 1 wood dimensions, 2 wall intersection, 3
	/// opening, 4 field, 5 roof connection, in the order InitializeComponent adds them.
	/// </summary>
	public class TimberConstructionPropertiesPage : CyUserDialogPage
	{
		private UltraTabControl utcTimberFrameSettings;
		private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraTabPageControl tbcCommonSettings;
		private UltraTabPageControl tbcWoodDimensionSettings;
		private UltraTabPageControl tbcWallInterSectionSettings;
		private UltraTabPageControl tbcOpeningSettings;
		private Label lblMaterial;
		private Label lblSpacing;
		private NumericEditor numSpacing;
		private AECMaterialSelector aecMaterialSelector;
		private NumericEditor numTopPlateDepth;
		private NumericEditor numBottomPlateDepth;
		private NumericEditor numBottomPlateWidth;
		private NumericEditor numTopPlateWidth;
		private Label lblTopPlate;
		private NumericEditor numStudDepth;
		private NumericEditor numStudWidth;
		private NumericEditor numSillPlateWidth;
		private NumericEditor numSillPlateDepth;
		private Label lblStud;
		private Label lblBottomPlate;
		private Label lblDepth;
		private Label lblWidth;
		private CheckBox cboSillPlate;
		private TabControl tbcPreview;
		private TabPage tab2D;
		private FrontViewForm frvFrontView;
		private CheckBox chkUseNogging;
		private NumericEditor numLowerDistanceToOpening;
		private Label lblLowerDistanceToOpening;
		private Label label1;
		private ImageComboBox cbIntersection;
		private NumericEditor numUpperDistanceToOpening;
		private Label lblUpperDistanceToOpening;
		private Label lblLateralDistanceToOpening;
		/// <summary>
		/// Created on first use in UpdateLambdaOutline and reused afterwards; each rebuild only
		/// replaces its display lists and size.
		/// </summary>
		private DefaultFrontViewObject _outLineObject;
		private UltraTabPageControl tbcFieldSettings;
		private NumericEditor numFieldWidth;
		private Label lblFieldWidth;
		private CheckBox chkActivateTimberConstruction;
		private NumericEditor numLateralDistanceToOpening;
		private NumericEditor numNoggingDepth;
		private NumericEditor numNoggingWidth;
		private GroupBox gbLayer;
		private GroupBox gbCommon;
		private Label lblWallDescription;
		private PictureBox pbLayers;
		private Label lblLayerImage;
		private Label lblLayerthickness;
		private Label lblLayers;
		private Label lblWallThickness;
		private NumericEditor numWallThickness;
		/// <summary>
		/// Looked up once in OnInitDialogPage; if this or _baseLayoutProperties is null, all layer
		/// and wall display is skipped there and in OnPageActivated.
		/// </summary>
		private BaseWallProperties _baseWallProperties;
		/// <summary>
		/// Holds the wall end of the last clicked intersection item; onWallIntersectionChange uses
		/// it to decide whether the combo edits LeftIntersection, RightIntersection or nothing.
		/// </summary>
		private IntersectionLocation _intersectionLocation;
		private Label lblWallType;
		private UltraTabPageControl tbcRoofConnection;
		private GroupBox gbRoofConnection;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet ultraOptionSet1;
		private NumericEditor numLayerThickness;
		private ComboBox cbLayers;
		private CheckBox ckBlockChanges;
		private BaseLayoutProperties _baseLayoutProperties;

		#region IDisposable Members (public)

		/// <summary>
		///   Releases the unmanaged resources used by the BaseObject and optionally releases the
		///   managed resources.
		/// </summary>
		///
		/// <param name="disposing">
		///   <see langword="true" /> to release both managed and unmanaged resources, <see
		///   langword="false" /> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Removes the ThicknessChanged handler added in OnInitDialogPage, so the layout
			// properties no longer call into this page's data once the page is gone.
			base.Dispose(disposing);
			var dialogData = Data as TimberConstructionProperties;
			if (dialogData != null && _baseLayoutProperties != null)
				_baseLayoutProperties.ThicknessChanged -= dialogData.OnThicknessChanged;
		}

		#endregion IDisposable Members (public)

		/// <summary>
		///   Performs initializations of the page when a dialog is started.
		/// </summary>
		///
		/// <param name="sender">
		///   Event sender.
		/// </param>
		/// <param name="e">
		///   Argumente.
		/// </param>
		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
		{
			var dialogData = Data as TimberConstructionProperties;
			if (dialogData != null)
			{
				// The flag stays set until every control is filled, so selection events raised
				// below do not write partial values back into the data.
				aecMaterialSelector.InitializeSelection(dialogData.Materials);
				updatingDialogData = true;
				// Wall Intersections
				var item = new ImageComboBoxItem(Strings.strContinuous, Images.LeftSuperior);
				cbIntersection.Items.Add(item);
				item = new ImageComboBoxItem(Strings.strRecoiling, Images.LeftInferior);
				cbIntersection.Items.Add(item);
				// Selecting index 0 raises SelectedIndexChanged, but onWallIntersectionChange
				// returns at once while the flag is set.
				cbIntersection.SelectedIndex = 0;
				_baseWallProperties = dialogData.GetDialogDataByType(typeof(BaseWallProperties)) as BaseWallProperties;
				_baseLayoutProperties = dialogData.GetDialogDataByType(typeof(BaseLayoutProperties)) as BaseLayoutProperties;
				if (_baseWallProperties != null && _baseLayoutProperties != null)
				{
					// Subscribes the data to layout thickness changes; Dispose undoes this with
					// the same pair of objects.
					_baseLayoutProperties.ThicknessChanged += dialogData.OnThicknessChanged;
					lblWallDescription.Text = BaseWallProperties.GetTypeDescription((int)_baseWallProperties.WallType);
					pbLayers.Image = _baseLayoutProperties.CreatePreviewImage(100, 100);
					numWallThickness.Value = _baseWallProperties.Thickness;
					// Names are added in Layers order, so a combo index is also a layer index;
					// onLayerChange and OnPageActivated rely on this.
					foreach (var layer in _baseLayoutProperties.Layers)
						cbLayers.Items.Add(layer.Name);
					cbLayers.Enabled = _baseLayoutProperties.Layers.Count > 1;
					// The first load-bearing BaseLayer is preferred as the timber layer; without
					// one the first layer is used.
					var timberLayer = _baseLayoutProperties.Layers.OfType<BaseLayer>().FirstOrDefault(a => a.LoadBearing);
					if (timberLayer != null)
					{
						cbLayers.SelectedIndex = _baseLayoutProperties.Layers.IndexOf(timberLayer);
						numLayerThickness.Value = timberLayer.Width;
					}
					else
					{
						cbLayers.SelectedIndex = 0;
						numLayerThickness.Value = _baseLayoutProperties.Layers[0].Width;
					}
					// Intersections, grid and preview are set up only when the properties belong
					// to a BaseWall.
					var wall = dialogData.Parent as BaseWall;
					if (wall != null)
					{
						ckBlockChanges.Checked = dialogData.BlockChanges;
						dialogData.PreviewIntersections.Clear();
						cbIntersection.Enabled = true;
						// Each intersecting wall that has timber properties gets a clone, so
						// preview edits leave the real wall untouched until OnFinishingDialogPage
						// commits the clones marked Dirty; walls without such properties are
						// skipped.
						foreach (var intersection in wall.intersectedWalls.OfType<IntersectionWall>())
						{
							var iWall = Application.ActiveDocument.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;
							var iProps = iWall?.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
							if (iProps != null)
								dialogData.PreviewIntersections.Add(new PreviewIntersection(intersection.WallGuid, (TimberConstructionProperties)iProps.Clone()));
						}
						// The grid must exist before the outline is drawn, because
						// UpdateLambdaOutline reads TimberFieldGrid.Contour.
						dialogData.BuildGrid();
						numFieldWidth.Value = dialogData.Spacing;
						UpdateLambdaOutline();
					}
				}
				// Pages
				utcTimberFrameSettings.Tabs[2].Enabled = false;
				utcTimberFrameSettings.Tabs[3].Enabled = false;
				utcTimberFrameSettings.Tabs[4].Enabled = false;
				updatingDialogData = false;
			}
			// The base handler runs only after the controls are filled and the flag is cleared.
			base.OnInitDialogPage(sender, e);
		}

		/// <summary>
		///   Updates the dialog data.
		/// </summary>
		///
		/// <param name="updateDialogData">
		///   <see langword="true" /> to update dialog data, <see langword="false" /> to update
		///   controls.
		/// </param>
		///
		/// <returns>
		///   Method result.
		/// </returns>
		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
		{
			// Returns at once while controls are being filled by code, so events raised then
			// cannot copy half-filled values.
			if (updatingDialogData)
				return UpdateDialogDataResult.Successful;

			// Get data
			var props = Data as TimberConstructionProperties;
			// Fails when Data is not TimberConstructionProperties; the flag is not touched in that
			// case.
			if (props == default(TimberConstructionProperties))
				return UpdateDialogDataResult.Failed;
			updatingDialogData = true;
			UpdateDialogDataResult result;
			if (updateDialogData)
			{
				// Save config to props
				props.BlockChanges = ckBlockChanges.Checked;
				// With BlockChanges checked, only that flag is stored; every other value and the
				// grid stay as they were.
				if (!props.BlockChanges)
				{
					props.IsTimberConstruction = chkActivateTimberConstruction.Checked;
					props.Spacing = numSpacing.Value;
					props.UseNogging = chkUseNogging.Checked;
					props.UseSillPlate = cboSillPlate.Checked;
					// Each pair is stored as (width, depth); the reverse path reads width with
					// GetWoodDimension(part, true) and depth with the default overload.
					props.SillPlateDimensions = new Vector2(numSillPlateWidth.Value, numSillPlateDepth.Value);
					props.BottomPlateDimensions = new Vector2(numBottomPlateWidth.Value, numBottomPlateDepth.Value);
					props.StudDimensions = new Vector2(numStudWidth.Value, numStudDepth.Value);
					props.TopPlateDimensions = new Vector2(numTopPlateWidth.Value, numTopPlateDepth.Value);
					props.NoggingDimensions = new Vector2(numNoggingWidth.Value, numNoggingDepth.Value);
					props.LayerIndex = cbLayers.SelectedIndex;

					var wasChanged = false;
					// When the selected preview item is an opening, that is a Poly2Ex whose Tag is
					// a TimberGridField with OpeningDistances, the three distance editors are
					// written into the OpeningList entry with the same OpeningGuid.
					if (frvFrontView.ViewMap is TimberConstructionFrontViewMap2D viewMap)
						if (viewMap.SelectedDisplayItems.Count > 0 && viewMap.SelectedDisplayItems[0].Tag is Poly2Ex)
						{
							var displayItem = viewMap.SelectedDisplayItems[0];
							var openingField = ((Poly2Ex)viewMap.SelectedDisplayItems[0].Tag)?.Tag as TimberGridField;
							if (openingField?.OpeningDistances != null)
							{
								// If no entry has that guid, the distances are not stored, but the
								// grid is still rebuilt and counts as changed.
								var fieldToModify = props.OpeningList.FirstOrDefault(a => a.OpeningGuid == openingField.OpeningGuid);
								if (fieldToModify != null)
								{
									fieldToModify.OpeningDistances.UpperDistance = numUpperDistanceToOpening.Value;
									fieldToModify.OpeningDistances.LateralDistance = numLateralDistanceToOpening.Value;
									fieldToModify.OpeningDistances.LowerDistance = numLowerDistanceToOpening.Value;
								}
								props.BuildGrid();
								UpdateLambdaOutline();
								wasChanged = true;
								// Reselect Display
								if (viewMap.SelectedDisplayItems.Count == 0)
									viewMap.Select(displayItem);
							}
						}
					// Skips the second rebuild when the opening branch has already rebuilt the
					// grid.
					if (!wasChanged)
					{
						props.BuildGrid();
						UpdateLambdaOutline();
					}
				}
				result = UpdateDialogDataResult.Minimal;
			}
			else
			{
				// Show config from props
				chkActivateTimberConstruction.Checked = props.IsTimberConstruction;
				ckBlockChanges.Checked = props.BlockChanges;
				numSpacing.Value = props.Spacing;
				chkUseNogging.Checked = props.UseNogging;
				cboSillPlate.Checked = props.UseSillPlate;
				numSillPlateWidth.Value = props.GetWoodDimension(TimberFramePartType.SillPlate, true);
				numSillPlateDepth.Value = props.GetWoodDimension(TimberFramePartType.SillPlate);
				numBottomPlateWidth.Value = props.GetWoodDimension(TimberFramePartType.BottomPlate, true);
				numBottomPlateDepth.Value = props.GetWoodDimension(TimberFramePartType.BottomPlate);
				numStudWidth.Value = props.GetWoodDimension(TimberFramePartType.Stud, true);
				numStudDepth.Value = props.GetWoodDimension(TimberFramePartType.Stud);
				numTopPlateWidth.Value = props.GetWoodDimension(TimberFramePartType.TopPlate, true);
				numTopPlateDepth.Value = props.GetWoodDimension(TimberFramePartType.TopPlate);
				numNoggingWidth.Value = props.GetWoodDimension(TimberFramePartType.Nogging, true);
				numNoggingDepth.Value = props.GetWoodDimension(TimberFramePartType.Nogging);
				result = UpdateDialogDataResult.Copy;
			}
			// Enable / Disable
			tbcFieldSettings.Enabled = !props.BlockChanges;
			tbcWoodDimensionSettings.Enabled = !props.BlockChanges;
			tbcWallInterSectionSettings.Enabled = !props.BlockChanges;
			tbcOpeningSettings.Enabled = !props.BlockChanges;
			numSpacing.Enabled = !props.BlockChanges;
			tbcRoofConnection.Enabled = !props.BlockChanges;
			// Return result
			updatingDialogData = false;
			return result;
		}

		/// <summary>
		/// Refreshes layer information on each activation because another page may have changed the
		/// layout; the thickness comes from the layout properties here, not from the wall
		/// properties.
		/// </summary>
		public override void OnPageActivated(CyDialogPageContainer sender, CyPageSelectionEventArgs psea)
		{
			base.OnPageActivated(sender, psea);
			var dialogData = Data as TimberConstructionProperties;
			if (dialogData != default(TimberConstructionProperties))
			{
				updatingDialogData = true;
				// Clearing the items can raise SelectedIndexChanged with index -1; onLayerChange
				// ignores -1 and UpdateDialogData returns while the flag is set.
				cbLayers.Items.Clear();
				cbLayers.Enabled = false;
				if (_baseWallProperties != null && _baseLayoutProperties != null)
				{
					lblWallDescription.Text = BaseWallProperties.GetTypeDescription((int)_baseWallProperties.WallType);
					pbLayers.Image = _baseLayoutProperties.CreatePreviewImage(100, 100);
					numWallThickness.Value = _baseLayoutProperties.Thickness;
					cbLayers.Enabled = _baseLayoutProperties.Layers.Count > 1;
					foreach (var layer in _baseLayoutProperties.Layers)
						cbLayers.Items.Add(layer.Name);
					// A stored LayerIndex takes priority while it is still a valid index into
					// Layers; otherwise the layer is chosen again as if none were stored.
					if (dialogData.LayerIndex > -1 && dialogData.LayerIndex < _baseLayoutProperties.Layers.Count)
					{
						cbLayers.SelectedIndex = dialogData.LayerIndex;
						numLayerThickness.Value = _baseLayoutProperties.Layers[dialogData.LayerIndex].Width;
					}
					else if (_baseLayoutProperties.Layers.OfType<BaseLayer>().FirstOrDefault(a => a.LoadBearing) != null)
					{
						var timberLayer = _baseLayoutProperties.Layers.OfType<BaseLayer>().FirstOrDefault(a => a.LoadBearing);
						if (timberLayer != null)
						{
							cbLayers.SelectedIndex = _baseLayoutProperties.Layers.IndexOf(timberLayer);
							dialogData.LayerIndex = cbLayers.SelectedIndex;
							numLayerThickness.Value = timberLayer.Width;
						}
					}
					else
					{
						cbLayers.SelectedIndex = 0;
						dialogData.LayerIndex = cbLayers.SelectedIndex;
						numLayerThickness.Value = _baseLayoutProperties.Layers[0].Width;
					}
				}
			}
			updatingDialogData = false;
		}

		/// <summary>
		///   Finishes the dialog.
		/// </summary>
		///
		/// <param name="sender">
		///   Event sender.
		/// </param>
		/// <param name="e">
		///   Argumente.
		/// </param>
		protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
		{
			// Changes are committed only when the finish is not cancelled.
			base.OnFinishingDialogPage(sender, e);
			if (!e.Cancel)
			{
				var dialogData = Data as TimberConstructionProperties;
				if (dialogData != default(TimberConstructionProperties))
				{
					foreach (var intersection in dialogData.PreviewIntersections)
					{
						// Only clones changed through UpdateIntersectingWalls are written back.
						if (intersection.Dirty)
						{
							var wall = Application.ActiveDocument.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;
							if (wall != null)
							{
								var item = wall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
								// The old properties are removed before the clone is added, so the
								// FirstOrDefault lookup on the next lines finds the new object and
								// computes it.
								wall.Properties.Remove(item);
								wall.Properties.Add(intersection.ConstructionProperties);
								wall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault()?.Compute();
							}
						}
					}
					// Cleared whether or not anything was committed; OnInitDialogPage clears and
					// refills it on the next start.
					dialogData.PreviewIntersections.Clear();
				}
			}
		}

		/// <summary>
		///   Handles a Layer Change.
		/// </summary>
		///
		/// <param name="sender">
		///   Sender.
		/// </param>
		/// <param name="e">
		///   Event arguments.
		/// </param>
		private void onLayerChange(object sender, EventArgs e)
		{
			var dialogData = Data as TimberConstructionProperties;
			if (dialogData == default(TimberConstructionProperties))
				return;
			var layoutData = dialogData.GetDialogDataByType(typeof(BaseLayoutProperties)) as BaseLayoutProperties;
			// Index -1 occurs after Items.Clear and is skipped, since it cannot index Layers.
			if (layoutData != default(BaseLayoutProperties) && cbLayers.SelectedIndex > -1)
			{
				// SelectedIndex is used directly as an index into Layers; the combo holds one
				// entry per layer, and -1, which occurs after Items.Clear, is skipped above.
				numLayerThickness.Value = layoutData.Layers[cbLayers.SelectedIndex].Width;
				// Stores the new LayerIndex and rebuilds the grid, unless the flag is set during
				// filling.
				UpdateDialogData(true);
			}
		}

		/// <summary>
		///   Handles a click on an outline element to open the correct tab.
		/// </summary>
		///
		/// <param name="sender">
		///   Sender.
		/// </param>
		/// <param name="e">
		///   Event arguments.
		/// </param>
		private void onFrvFrontViewMouseClick(object sender, MouseEventArgs e)
		{
			var fvForm = sender as FrontViewForm;
			var viewMap = fvForm?.ViewMap as TimberConstructionFrontViewMap2D;
			// Dispatches on the type of the first selected item's Tag: a TimberGridField or null
			// opens wood dimensions, Poly2Ex opens openings, IntersectionLocation opens
			// intersections, and a string opens field settings.
			if (viewMap?.SelectedDisplayItems.Count > 0)
			{
				if (viewMap.SelectedDisplayItems[0].Tag is TimberGridField || viewMap.SelectedDisplayItems[0].Tag == null)
				{
					utcTimberFrameSettings.SelectedTab = utcTimberFrameSettings.Tabs[1];
				}
				else if (viewMap.SelectedDisplayItems[0].Tag is Poly2Ex)
				{
					var field = ((Poly2Ex)viewMap.SelectedDisplayItems[0].Tag).Tag as TimberGridField;
					var opening = field?.OpeningDistances;
					if (opening != default(OpeningDistance))
					{
						// Filling the distance editors is wrapped in the flag so any change
						// handler treats it as filling by code.
						updatingDialogData = true;
						numUpperDistanceToOpening.Value = opening.UpperDistance;
						numLateralDistanceToOpening.Value = opening.LateralDistance;
						numLowerDistanceToOpening.Value = opening.LowerDistance;
						updatingDialogData = false;
					}
					utcTimberFrameSettings.Tabs[3].Enabled = true;
					utcTimberFrameSettings.SelectedTab = utcTimberFrameSettings.Tabs[3];
				}
				else if (viewMap.SelectedDisplayItems[0].Tag is IntersectionLocation)
				{
					var dialogData = Data as TimberConstructionProperties;
					if (dialogData != default(TimberConstructionProperties))
					{
						updatingDialogData = true;
						var currentSelectedItem = (IntersectionLocation)viewMap.SelectedDisplayItems[0].Tag;
						// The first contour's Tag is checked too, so a Center tag on either the
						// item or its contour counts as Center.
						var selectedContourItem = (IntersectionLocation)viewMap.SelectedDisplayItems[0].Poly.Poly.Contours[0].Tag;
						// Clear Intersection Selection
						cbIntersection.Items.Clear();
						if (currentSelectedItem == IntersectionLocation.Center || selectedContourItem == IntersectionLocation.Center)
						{
							_intersectionLocation = IntersectionLocation.Center;
						}
						else if (currentSelectedItem == IntersectionLocation.Left)
						{
							var item = new ImageComboBoxItem(Strings.strContinuous, Images.LeftSuperior);
							cbIntersection.Items.Add(item);
							item = new ImageComboBoxItem(Strings.strRecoiling, Images.LeftInferior);
							cbIntersection.Items.Add(item);
							// Index 0 means Superior and index 1 Inferior, the same mapping
							// onWallIntersectionChange uses when reading it back.
							cbIntersection.SelectedIndex = dialogData.LeftIntersection == IntersectionType.Superior ? 0 : 1;
							_intersectionLocation = IntersectionLocation.Left;
						}
						else
						{
							// Right Side
							var item = new ImageComboBoxItem(Strings.strContinuous, Images.RightSuperior);
							cbIntersection.Items.Add(item);
							item = new ImageComboBoxItem(Strings.strRecoiling, Images.RightInferior);
							cbIntersection.Items.Add(item);
							cbIntersection.SelectedIndex = dialogData.RightIntersection == IntersectionType.Superior ? 0 : 1;
							_intersectionLocation = IntersectionLocation.Right;
						}
						updatingDialogData = false;
						utcTimberFrameSettings.Tabs[2].Enabled = true;
						utcTimberFrameSettings.SelectedTab = utcTimberFrameSettings.Tabs[2];
					}
				}
				else if (viewMap.SelectedDisplayItems[0].Tag is string)
				{
					updatingDialogData = true;
					// For a field label the TimberGridField sits on the polygon's Tag rather than
					// on the item's Tag.
					var gridField = (TimberGridField)viewMap.SelectedDisplayItems[0].Poly.Tag;
					numFieldWidth.Value = gridField.Width;
					updatingDialogData = false;
					utcTimberFrameSettings.Tabs[4].Enabled = true;
					utcTimberFrameSettings.SelectedTab = utcTimberFrameSettings.Tabs[4];
				}
			}
			else
			{
				viewMap?.Deselect();
				utcTimberFrameSettings.SelectedTab = utcTimberFrameSettings.Tabs[0];
			}
			// Runs after every click; the intersection controls stay usable only when the last
			// intersection clicked was a left or right end.
			tbcWallInterSectionSettings.Enabled = _intersectionLocation == IntersectionLocation.Left ||
			                                      _intersectionLocation == IntersectionLocation.Right;
		}

		/// <summary>
		///   Handles a change of the width of the selected field.
		/// </summary>
		///
		/// <param name="sender">
		///   Sender.
		/// </param>
		/// <param name="e">
		///   Event arguments.
		/// </param>
		private void onFieldWidthChanged(object sender, EventArgs e)
		{
			var dialogData = Data as TimberConstructionProperties;
			if (dialogData == default(TimberConstructionProperties))
				return;
			var viewMap = frvFrontView.ViewMap as TimberConstructionFrontViewMap2D;
			if (viewMap?.SelectedDisplayItems.Count > 0 && viewMap.SelectedDisplayItems[0].Tag is string)
			{
				var displayItem = viewMap.SelectedDisplayItems[0];
				var gridField = (TimberGridField)displayItem.Poly.Tag;
				// Needed because this handler ignores the flag: when the click handler sets the
				// editor to the field's own width, say 0.625 to 0.625, the difference is 0 and
				// nothing is rebuilt.
				if (Math.Abs(numFieldWidth.Value - gridField.Width) < 1e-05)
					return;
				// User widths are kept per column IndexX: an existing entry is overwritten,
				// otherwise one is added; for example, changing column 2 to 0.8 stores (2, 0.8).
				var fieldSize = dialogData.UserFieldSizes.Find(a => a.Index == gridField.IndexX);
				if (fieldSize != null)
					fieldSize.Length = numFieldWidth.Value;
				else
					dialogData.UserFieldSizes.Add(new UserFieldSize(gridField.IndexX, numFieldWidth.Value));
				dialogData.BuildGrid();
				UpdateLambdaOutline();
				// Reselect Display
				if (viewMap.SelectedDisplayItems.Count == 0)
					viewMap.Select(displayItem);
			}
		}

		/// <summary>
		///   Handle a wall's intersection change.
		/// </summary>
		///
		/// <param name="sender">
		///   Sender.
		/// </param>
		/// <param name="e">
		///   Event arguments.
		/// </param>
		private void onWallIntersectionChange(object sender, EventArgs e)
		{
			// Ignores the selection changes made while the combo is refilled by code.
			if (updatingDialogData)
				return;
			var dialogData = Data as TimberConstructionProperties;
			var wall = dialogData?.Parent as BaseWall;
			if (wall != default(BaseWall))
				switch (_intersectionLocation)
				{
					case IntersectionLocation.Center:
						break;

					case IntersectionLocation.Left:
						dialogData.LeftIntersection = cbIntersection.SelectedIndex == 0 ? IntersectionType.Superior : IntersectionType.Inferior;
						// The left end is the center line's p1 and the right end its p2; that
						// point is how UpdateIntersectingWalls finds neighbours touching this end.
						UpdateIntersectingWalls(wall, dialogData.LeftIntersection, wall.CenterLine.p1);
						// Saves the controls and rebuilds this wall's grid with the new
						// intersection type.
						UpdateDialogData(true);
						break;

					case IntersectionLocation.Right:
						dialogData.RightIntersection = cbIntersection.SelectedIndex == 0 ? IntersectionType.Superior : IntersectionType.Inferior;
						UpdateIntersectingWalls(wall, dialogData.RightIntersection, wall.CenterLine.p2);
						UpdateDialogData(true);
						break;

					default:
						// Only Center, Left and Right are handled; any other value throws.
						throw new ArgumentOutOfRangeException();
				}
		}

		/// <summary>
		///   Handles a visual subparam change. Fired when any AEC material in the material selector
		///   has been changed.
		/// </summary>
		///
		/// <param name="sender">
		///   Sender.
		/// </param>
		/// <param name="e">
		///   Event arguments.
		/// </param>
		private new void OnVisualSubParamChanged(object sender, EventArgs e)
		{
			base.OnVisualSubParamChanged(sender, e);
			// Redraws the preview so a material change is shown at once.
			UpdateLambdaOutline();
		}

		/// <summary>
		///   Gets called when the Selected Tab changed.
		/// </summary>
		///
		/// <param name="sender">
		///   The sender.
		/// </param>
		/// <param name="e">
		///   The event information.
		/// </param>
		private void onSelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
			// Leaving the opening, intersection or field tab clears the preview selection and
			// disables that tab again; the returns make at most one branch run.
			if (e.PreviousSelectedTab?.Index == 3)
			{
				(frvFrontView.ViewMap as TimberConstructionFrontViewMap2D)?.Deselect();
				utcTimberFrameSettings.Tabs[3].Enabled = false;
				return;
			}
			if (e.PreviousSelectedTab?.Index == 2)
			{
				(frvFrontView.ViewMap as TimberConstructionFrontViewMap2D)?.Deselect();
				utcTimberFrameSettings.Tabs[2].Enabled = false;
				return;
			}
			if (e.PreviousSelectedTab?.Index == 4)
			{
				(frvFrontView.ViewMap as TimberConstructionFrontViewMap2D)?.Deselect();
				utcTimberFrameSettings.Tabs[4].Enabled = false;
			}
		}

		/// <summary>
		///   Updates the outline shown in the front view.
		/// </summary>
		private void UpdateLambdaOutline()
		{
			var props = Data as TimberConstructionProperties;
			// Runs only when props and its Parent are non-null; Parent is then used as a BaseWall.
			if (props?.Parent != default(BaseWall))
			{
				if (_outLineObject == default(DefaultFrontViewObject))
					_outLineObject = new DefaultFrontViewObject(null);
				_outLineObject.DisplayList = props.GetDisplayListPolygons(Vector2.zeroVector, null, (BaseWall)props.Parent, Color.SteelBlue);
				_outLineObject.MeasureDisplayList = props.GetMeasureDisplayList((BaseWall)props.Parent);
				// The view's extent is the bounding box of the grid contour, so it follows the
				// current grid size.
				_outLineObject.DisplaySize = props.TimberFieldGrid.Contour.GetBBox();
				// The view map is created once, over a new empty Document with an identity matrix,
				// and then kept.
				if (frvFrontView.ViewMap == default(IViewMap))
					frvFrontView.ViewMap = new TimberConstructionFrontViewMap2D(frvFrontView,
						new ViewMan2D(new Document(), Matrix4.identityMatrix));
				// The same outline object is inserted again after each update of its lists.
				frvFrontView.Insert(new BaseList<IFrontViewRepresentable> { _outLineObject });
			}
		}

		/// <summary>
		///   Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimberConstructionPropertiesPage));
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.tbcCommonSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ckBlockChanges = new System.Windows.Forms.CheckBox();
			this.gbLayer = new System.Windows.Forms.GroupBox();
			this.lblWallType = new System.Windows.Forms.Label();
			this.cbLayers = new System.Windows.Forms.ComboBox();
			this.numLayerThickness = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numWallThickness = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblLayerImage = new System.Windows.Forms.Label();
			this.lblLayerthickness = new System.Windows.Forms.Label();
			this.lblLayers = new System.Windows.Forms.Label();
			this.lblWallThickness = new System.Windows.Forms.Label();
			this.pbLayers = new System.Windows.Forms.PictureBox();
			this.lblWallDescription = new System.Windows.Forms.Label();
			this.gbCommon = new System.Windows.Forms.GroupBox();
			this.chkActivateTimberConstruction = new System.Windows.Forms.CheckBox();
			this.aecMaterialSelector = new Brivelin.CyAEC.Materials.AECMaterialSelector();
			this.lblMaterial = new System.Windows.Forms.Label();
			this.numSpacing = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblSpacing = new System.Windows.Forms.Label();
			this.tbcWoodDimensionSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.numNoggingDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numNoggingWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.chkUseNogging = new System.Windows.Forms.CheckBox();
			this.numTopPlateDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numTopPlateWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblTopPlate = new System.Windows.Forms.Label();
			this.numStudDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numStudWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numBottomPlateDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numBottomPlateWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numSillPlateDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numSillPlateWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblStud = new System.Windows.Forms.Label();
			this.lblBottomPlate = new System.Windows.Forms.Label();
			this.lblDepth = new System.Windows.Forms.Label();
			this.lblWidth = new System.Windows.Forms.Label();
			this.cboSillPlate = new System.Windows.Forms.CheckBox();
			this.tbcWallInterSectionSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.label1 = new System.Windows.Forms.Label();
			this.cbIntersection = new Brivelin.CyGUI.Controls.ImageComboBox();
			this.tbcOpeningSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.numLowerDistanceToOpening = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblLowerDistanceToOpening = new System.Windows.Forms.Label();
			this.numLateralDistanceToOpening = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblUpperDistanceToOpening = new System.Windows.Forms.Label();
			this.numUpperDistanceToOpening = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblLateralDistanceToOpening = new System.Windows.Forms.Label();
			this.tbcFieldSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.numFieldWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblFieldWidth = new System.Windows.Forms.Label();
			this.tbcRoofConnection = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.gbRoofConnection = new System.Windows.Forms.GroupBox();
			this.ultraOptionSet1 = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.utcTimberFrameSettings = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.tbcPreview = new System.Windows.Forms.TabControl();
			this.tab2D = new System.Windows.Forms.TabPage();
			this.frvFrontView = new Brivelin.CyCore.V2D.FrontViewForm();
			this.tbcCommonSettings.SuspendLayout();
			this.gbLayer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLayerThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numWallThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLayers)).BeginInit();
			this.gbCommon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpacing)).BeginInit();
			this.tbcWoodDimensionSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateWidth)).BeginInit();
			this.tbcWallInterSectionSettings.SuspendLayout();
			this.tbcOpeningSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLowerDistanceToOpening)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numLateralDistanceToOpening)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpperDistanceToOpening)).BeginInit();
			this.tbcFieldSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numFieldWidth)).BeginInit();
			this.tbcRoofConnection.SuspendLayout();
			this.gbRoofConnection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraOptionSet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utcTimberFrameSettings)).BeginInit();
			this.utcTimberFrameSettings.SuspendLayout();
			this.tbcPreview.SuspendLayout();
			this.tab2D.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// tbcCommonSettings
			// 
			this.tbcCommonSettings.Controls.Add(this.ckBlockChanges);
			this.tbcCommonSettings.Controls.Add(this.gbLayer);
			this.tbcCommonSettings.Controls.Add(this.gbCommon);
			resources.ApplyResources(this.tbcCommonSettings, "tbcCommonSettings");
			this.tbcCommonSettings.Name = "tbcCommonSettings";
			// 
			// ckBlockChanges
			// 
			resources.ApplyResources(this.ckBlockChanges, "cbBlockChanges");
			this.ckBlockChanges.Name = "cbBlockChanges";
			this.ckBlockChanges.UseVisualStyleBackColor = true;
			// 
			// gbLayer
			// 
			this.gbLayer.Controls.Add(this.lblWallType);
			this.gbLayer.Controls.Add(this.cbLayers);
			this.gbLayer.Controls.Add(this.numLayerThickness);
			this.gbLayer.Controls.Add(this.numWallThickness);
			this.gbLayer.Controls.Add(this.lblLayerImage);
			this.gbLayer.Controls.Add(this.lblLayerthickness);
			this.gbLayer.Controls.Add(this.lblLayers);
			this.gbLayer.Controls.Add(this.lblWallThickness);
			this.gbLayer.Controls.Add(this.pbLayers);
			this.gbLayer.Controls.Add(this.lblWallDescription);
			resources.ApplyResources(this.gbLayer, "gbLayer");
			this.gbLayer.Name = "gbLayer";
			this.gbLayer.TabStop = false;
			// 
			// lblWallType
			// 
			resources.ApplyResources(this.lblWallType, "lblWallType");
			this.lblWallType.Name = "lblWallType";
			// 
			// cbLayers
			// 
			this.cbLayers.FormattingEnabled = true;
			resources.ApplyResources(this.cbLayers, "cbLayers");
			this.cbLayers.Name = "cbLayers";
			this.cbLayers.SelectedIndexChanged += new System.EventHandler(this.onLayerChange);
			// 
			// numLayerThickness
			// 
			this.numLayerThickness.BackColor = System.Drawing.Color.Transparent;
			this.numLayerThickness.Editable = false;
			resources.ApplyResources(this.numLayerThickness, "numLayerThickness");
			this.numLayerThickness.Name = "numLayerThickness";
			this.numLayerThickness.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numWallThickness
			// 
			this.numWallThickness.BackColor = System.Drawing.Color.Transparent;
			this.numWallThickness.Editable = false;
			resources.ApplyResources(this.numWallThickness, "numWallThickness");
			this.numWallThickness.Name = "numWallThickness";
			this.numWallThickness.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblLayerImage
			// 
			resources.ApplyResources(this.lblLayerImage, "lblLayerImage");
			this.lblLayerImage.Name = "lblLayerImage";
			// 
			// lblLayerthickness
			// 
			resources.ApplyResources(this.lblLayerthickness, "lblLayerthickness");
			this.lblLayerthickness.Name = "lblLayerthickness";
			// 
			// lblLayers
			// 
			resources.ApplyResources(this.lblLayers, "lblLayers");
			this.lblLayers.Name = "lblLayers";
			// 
			// lblWallThickness
			// 
			resources.ApplyResources(this.lblWallThickness, "lblWallThickness");
			this.lblWallThickness.Name = "lblWallThickness";
			// 
			// pbLayers
			// 
			resources.ApplyResources(this.pbLayers, "pbLayers");
			this.pbLayers.Name = "pbLayers";
			this.pbLayers.TabStop = false;
			// 
			// lblWallDescription
			// 
			resources.ApplyResources(this.lblWallDescription, "lblWallDescription");
			this.lblWallDescription.Name = "lblWallDescription";
			// 
			// gbCommon
			// 
			this.gbCommon.Controls.Add(this.chkActivateTimberConstruction);
			this.gbCommon.Controls.Add(this.aecMaterialSelector);
			this.gbCommon.Controls.Add(this.lblSpacing);
			this.gbCommon.Controls.Add(this.numSpacing);
			this.gbCommon.Controls.Add(this.lblMaterial);
			resources.ApplyResources(this.gbCommon, "gbCommon");
			this.gbCommon.Name = "gbCommon";
			this.gbCommon.TabStop = false;
			// 
			// chkActivateTimberConstruction
			// 
			resources.ApplyResources(this.chkActivateTimberConstruction, "chkActivateTimberConstruction");
			this.chkActivateTimberConstruction.Name = "chkActivateTimberConstruction";
			this.chkActivateTimberConstruction.UseVisualStyleBackColor = true;
			this.chkActivateTimberConstruction.CheckedChanged += new System.EventHandler(this.onActivateTimberConstructionChanged);
			// 
			// aecMaterialSelector
			// 
			this.aecMaterialSelector.DynamicList = false;
			resources.ApplyResources(this.aecMaterialSelector, "aecMaterialSelector");
			this.aecMaterialSelector.Name = "aecMaterialSelector";
			this.aecMaterialSelector.UseVisualStyleBackColor = true;
			this.aecMaterialSelector.MaterialChanged += new System.EventHandler(this.OnVisualSubParamChanged);
			// 
			// lblMaterial
			// 
			resources.ApplyResources(this.lblMaterial, "lblMaterial");
			this.lblMaterial.Name = "lblMaterial";
			// 
			// numSpacing
			// 
			this.numSpacing.BackColor = System.Drawing.Color.Transparent;
			this.numSpacing.DecimalPlaces = 3;
			resources.ApplyResources(this.numSpacing, "numSpacing");
			this.numSpacing.Name = "numSpacing";
			this.numSpacing.Value = 0.625D;
			this.numSpacing.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblSpacing
			// 
			resources.ApplyResources(this.lblSpacing, "lblSpacing");
			this.lblSpacing.Name = "lblSpacing";
			// 
			// tbcWoodDimensionSettings
			// 
			this.tbcWoodDimensionSettings.Controls.Add(this.numNoggingDepth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numNoggingWidth);
			this.tbcWoodDimensionSettings.Controls.Add(this.chkUseNogging);
			this.tbcWoodDimensionSettings.Controls.Add(this.numTopPlateDepth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numTopPlateWidth);
			this.tbcWoodDimensionSettings.Controls.Add(this.lblTopPlate);
			this.tbcWoodDimensionSettings.Controls.Add(this.numStudDepth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numStudWidth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numBottomPlateDepth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numBottomPlateWidth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numSillPlateDepth);
			this.tbcWoodDimensionSettings.Controls.Add(this.numSillPlateWidth);
			this.tbcWoodDimensionSettings.Controls.Add(this.lblStud);
			this.tbcWoodDimensionSettings.Controls.Add(this.lblBottomPlate);
			this.tbcWoodDimensionSettings.Controls.Add(this.lblDepth);
			this.tbcWoodDimensionSettings.Controls.Add(this.lblWidth);
			this.tbcWoodDimensionSettings.Controls.Add(this.cboSillPlate);
			resources.ApplyResources(this.tbcWoodDimensionSettings, "tbcWoodDimensionSettings");
			this.tbcWoodDimensionSettings.Name = "tbcWoodDimensionSettings";
			// 
			// numNoggingDepth
			// 
			this.numNoggingDepth.BackColor = System.Drawing.Color.Transparent;
			this.numNoggingDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numNoggingDepth, "numNoggingDepth");
			this.numNoggingDepth.Name = "numNoggingDepth";
			this.numNoggingDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numNoggingWidth
			// 
			this.numNoggingWidth.BackColor = System.Drawing.Color.Transparent;
			this.numNoggingWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numNoggingWidth, "numNoggingWidth");
			this.numNoggingWidth.Name = "numNoggingWidth";
			this.numNoggingWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// chkUseNogging
			// 
			resources.ApplyResources(this.chkUseNogging, "chkUseNogging");
			this.chkUseNogging.Name = "chkUseNogging";
			this.chkUseNogging.UseVisualStyleBackColor = true;
			// 
			// numTopPlateDepth
			// 
			this.numTopPlateDepth.BackColor = System.Drawing.Color.Transparent;
			this.numTopPlateDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numTopPlateDepth, "numTopPlateDepth");
			this.numTopPlateDepth.Name = "numTopPlateDepth";
			this.numTopPlateDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numTopPlateWidth
			// 
			this.numTopPlateWidth.BackColor = System.Drawing.Color.Transparent;
			this.numTopPlateWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numTopPlateWidth, "numTopPlateWidth");
			this.numTopPlateWidth.Name = "numTopPlateWidth";
			this.numTopPlateWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblTopPlate
			// 
			resources.ApplyResources(this.lblTopPlate, "lblTopPlate");
			this.lblTopPlate.Name = "lblTopPlate";
			// 
			// numStudDepth
			// 
			this.numStudDepth.BackColor = System.Drawing.Color.Transparent;
			this.numStudDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numStudDepth, "numStudDepth");
			this.numStudDepth.Name = "numStudDepth";
			this.numStudDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numStudWidth
			// 
			this.numStudWidth.BackColor = System.Drawing.Color.Transparent;
			this.numStudWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numStudWidth, "numStudWidth");
			this.numStudWidth.Name = "numStudWidth";
			this.numStudWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numBottomPlateDepth
			// 
			this.numBottomPlateDepth.BackColor = System.Drawing.Color.Transparent;
			this.numBottomPlateDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numBottomPlateDepth, "numBottomPlateDepth");
			this.numBottomPlateDepth.Name = "numBottomPlateDepth";
			this.numBottomPlateDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numBottomPlateWidth
			// 
			this.numBottomPlateWidth.BackColor = System.Drawing.Color.Transparent;
			this.numBottomPlateWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numBottomPlateWidth, "numBottomPlateWidth");
			this.numBottomPlateWidth.Name = "numBottomPlateWidth";
			this.numBottomPlateWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numSillPlateDepth
			// 
			this.numSillPlateDepth.BackColor = System.Drawing.Color.Transparent;
			this.numSillPlateDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numSillPlateDepth, "numSillPlateDepth");
			this.numSillPlateDepth.Name = "numSillPlateDepth";
			this.numSillPlateDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numSillPlateWidth
			// 
			this.numSillPlateWidth.BackColor = System.Drawing.Color.Transparent;
			this.numSillPlateWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numSillPlateWidth, "numSillPlateWidth");
			this.numSillPlateWidth.Name = "numSillPlateWidth";
			this.numSillPlateWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblStud
			// 
			resources.ApplyResources(this.lblStud, "lblStud");
			this.lblStud.Name = "lblStud";
			// 
			// lblBottomPlate
			// 
			resources.ApplyResources(this.lblBottomPlate, "lblBottomPlate");
			this.lblBottomPlate.Name = "lblBottomPlate";
			// 
			// lblDepth
			// 
			resources.ApplyResources(this.lblDepth, "lblDepth");
			this.lblDepth.Name = "lblDepth";
			// 
			// lblWidth
			// 
			resources.ApplyResources(this.lblWidth, "lblWidth");
			this.lblWidth.Name = "lblWidth";
			// 
			// cboSillPlate
			// 
			resources.ApplyResources(this.cboSillPlate, "cboSillPlate");
			this.cboSillPlate.Name = "cboSillPlate";
			this.cboSillPlate.UseVisualStyleBackColor = true;
			// 
			// tbcWallInterSectionSettings
			// 
			this.tbcWallInterSectionSettings.Controls.Add(this.label1);
			this.tbcWallInterSectionSettings.Controls.Add(this.cbIntersection);
			resources.ApplyResources(this.tbcWallInterSectionSettings, "tbcWallInterSectionSettings");
			this.tbcWallInterSectionSettings.Name = "tbcWallInterSectionSettings";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbIntersection
			// 
			this.cbIntersection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cbIntersection.DropDownHeight = 146;
			this.cbIntersection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbIntersection, "cbIntersection");
			this.cbIntersection.FormattingEnabled = true;
			this.cbIntersection.Name = "cbIntersection";
			this.cbIntersection.SelectedIndexChanged += new System.EventHandler(this.onWallIntersectionChange);
			// 
			// tbcOpeningSettings
			// 
			this.tbcOpeningSettings.Controls.Add(this.numLowerDistanceToOpening);
			this.tbcOpeningSettings.Controls.Add(this.lblLowerDistanceToOpening);
			this.tbcOpeningSettings.Controls.Add(this.numLateralDistanceToOpening);
			this.tbcOpeningSettings.Controls.Add(this.lblLateralDistanceToOpening);
			this.tbcOpeningSettings.Controls.Add(this.numUpperDistanceToOpening);
			this.tbcOpeningSettings.Controls.Add(this.lblUpperDistanceToOpening);
			resources.ApplyResources(this.tbcOpeningSettings, "tbcOpeningSettings");
			this.tbcOpeningSettings.Name = "tbcOpeningSettings";
			// 
			// numLowerDistanceToOpening
			// 
			this.numLowerDistanceToOpening.BackColor = System.Drawing.Color.Transparent;
			this.numLowerDistanceToOpening.DecimalPlaces = 3;
			resources.ApplyResources(this.numLowerDistanceToOpening, "numLowerDistanceToOpening");
			this.numLowerDistanceToOpening.MaxValue = 1D;
			this.numLowerDistanceToOpening.MinValue = 0.001D;
			this.numLowerDistanceToOpening.Name = "numLowerDistanceToOpening";
			this.numLowerDistanceToOpening.Value = 0.015D;
			this.numLowerDistanceToOpening.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblLowerDistanceToOpening
			// 
			resources.ApplyResources(this.lblLowerDistanceToOpening, "lblLowerDistanceToOpening");
			this.lblLowerDistanceToOpening.Name = "lblLowerDistanceToOpening";
			// 
			// numLateralDistanceToOpening
			// 
			this.numLateralDistanceToOpening.BackColor = System.Drawing.Color.Transparent;
			this.numLateralDistanceToOpening.DecimalPlaces = 3;
			resources.ApplyResources(this.numLateralDistanceToOpening, "numLateralDistanceToOpening");
			this.numLateralDistanceToOpening.MaxValue = 1D;
			this.numLateralDistanceToOpening.MinValue = 0.001D;
			this.numLateralDistanceToOpening.Name = "numLateralDistanceToOpening";
			this.numLateralDistanceToOpening.Value = 0.015D;
			this.numLateralDistanceToOpening.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblUpperDistanceToOpening
			// 
			resources.ApplyResources(this.lblUpperDistanceToOpening, "lblUpperDistanceToOpening");
			this.lblUpperDistanceToOpening.Name = "lblUpperDistanceToOpening";
			// 
			// numUpperDistanceToOpening
			// 
			this.numUpperDistanceToOpening.BackColor = System.Drawing.Color.Transparent;
			this.numUpperDistanceToOpening.DecimalPlaces = 3;
			resources.ApplyResources(this.numUpperDistanceToOpening, "numUpperDistanceToOpening");
			this.numUpperDistanceToOpening.MaxValue = 1D;
			this.numUpperDistanceToOpening.MinValue = 0.001D;
			this.numUpperDistanceToOpening.Name = "numUpperDistanceToOpening";
			this.numUpperDistanceToOpening.Value = 0.015D;
			this.numUpperDistanceToOpening.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblLateralDistanceToOpening
			// 
			resources.ApplyResources(this.lblLateralDistanceToOpening, "lblLateralDistanceToOpening");
			this.lblLateralDistanceToOpening.Name = "lblLateralDistanceToOpening";
			// 
			// tbcFieldSettings
			// 
			this.tbcFieldSettings.Controls.Add(this.numFieldWidth);
			this.tbcFieldSettings.Controls.Add(this.lblFieldWidth);
			resources.ApplyResources(this.tbcFieldSettings, "tbcFieldSettings");
			this.tbcFieldSettings.Name = "tbcFieldSettings";
			// 
			// numFieldWidth
			// 
			this.numFieldWidth.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.numFieldWidth, "numFieldWidth");
			this.numFieldWidth.MinValue = 0.001D;
			this.numFieldWidth.Name = "numFieldWidth";
			this.numFieldWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			this.numFieldWidth.ValueChanged += new System.EventHandler(this.onFieldWidthChanged);
			// 
			// lblFieldWidth
			// 
			resources.ApplyResources(this.lblFieldWidth, "lblFieldWidth");
			this.lblFieldWidth.Name = "lblFieldWidth";
			// 
			// tbcRoofConnection
			// 
			this.tbcRoofConnection.Controls.Add(this.gbRoofConnection);
			resources.ApplyResources(this.tbcRoofConnection, "tbcRoofConnection");
			this.tbcRoofConnection.Name = "tbcRoofConnection";
			// 
			// gbRoofConnection
			// 
			this.gbRoofConnection.Controls.Add(this.ultraOptionSet1);
			resources.ApplyResources(this.gbRoofConnection, "gbRoofConnection");
			this.gbRoofConnection.Name = "gbRoofConnection";
			this.gbRoofConnection.TabStop = false;
			// 
			// ultraOptionSet1
			// 
			this.ultraOptionSet1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			valueListItem1.DataValue = "Default Item";
			resources.ApplyResources(valueListItem1, "valueListItem1");
			valueListItem1.ForceApplyResources = "";
			valueListItem2.DataValue = "ValueListItem1";
			resources.ApplyResources(valueListItem2, "valueListItem2");
			valueListItem2.ForceApplyResources = "";
			valueListItem3.DataValue = "ValueListItem2";
			resources.ApplyResources(valueListItem3, "valueListItem3");
			valueListItem3.ForceApplyResources = "";
			this.ultraOptionSet1.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
			this.ultraOptionSet1.ItemSpacingVertical = 5;
			resources.ApplyResources(this.ultraOptionSet1, "ultraOptionSet1");
			this.ultraOptionSet1.Name = "ultraOptionSet1";
			// 
			// utcTimberFrameSettings
			// 
			this.utcTimberFrameSettings.Controls.Add(this.ultraTabSharedControlsPage1);
			this.utcTimberFrameSettings.Controls.Add(this.tbcCommonSettings);
			this.utcTimberFrameSettings.Controls.Add(this.tbcWoodDimensionSettings);
			this.utcTimberFrameSettings.Controls.Add(this.tbcWallInterSectionSettings);
			this.utcTimberFrameSettings.Controls.Add(this.tbcOpeningSettings);
			this.utcTimberFrameSettings.Controls.Add(this.tbcFieldSettings);
			this.utcTimberFrameSettings.Controls.Add(this.tbcRoofConnection);
			resources.ApplyResources(this.utcTimberFrameSettings, "utcTimberFrameSettings");
			this.utcTimberFrameSettings.Name = "utcTimberFrameSettings";
			this.utcTimberFrameSettings.SharedControlsPage = this.ultraTabSharedControlsPage1;
			ultraTab1.TabPage = this.tbcCommonSettings;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			ultraTab2.TabPage = this.tbcWoodDimensionSettings;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			ultraTab3.TabPage = this.tbcWallInterSectionSettings;
			resources.ApplyResources(ultraTab3, "ultraTab3");
			ultraTab3.ForceApplyResources = "";
			ultraTab4.TabPage = this.tbcOpeningSettings;
			resources.ApplyResources(ultraTab4, "ultraTab4");
			ultraTab4.ForceApplyResources = "";
			ultraTab5.TabPage = this.tbcFieldSettings;
			resources.ApplyResources(ultraTab5, "ultraTab5");
			ultraTab5.ForceApplyResources = "";
			ultraTab6.TabPage = this.tbcRoofConnection;
			resources.ApplyResources(ultraTab6, "ultraTab6");
			ultraTab6.ForceApplyResources = "";
			this.utcTimberFrameSettings.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
			this.utcTimberFrameSettings.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.VisualStudio;
			this.utcTimberFrameSettings.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.onSelectedTabChanged);
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// tbcPreview
			// 
			this.tbcPreview.Controls.Add(this.tab2D);
			resources.ApplyResources(this.tbcPreview, "tbcPreview");
			this.tbcPreview.Name = "tbcPreview";
			this.tbcPreview.SelectedIndex = 0;
			// 
			// tab2D
			// 
			this.tab2D.Controls.Add(this.frvFrontView);
			resources.ApplyResources(this.tab2D, "tab2D");
			this.tab2D.Name = "tab2D";
			this.tab2D.UseVisualStyleBackColor = true;
			// 
			// frvFrontView
			// 
			this.frvFrontView.ActiveFoil = null;
			this.frvFrontView.BackColor = System.Drawing.Color.White;
			this.frvFrontView.Document = null;
			resources.ApplyResources(this.frvFrontView, "frvFrontView");
			this.frvFrontView.Name = "frvFrontView";
			this.frvFrontView.ViewMap = null;
			this.frvFrontView.ViewName = "FrontViewForm";
			// 
			// TimberConstructionPropertiesPage
			// 
			this.Controls.Add(this.tbcPreview);
			this.Controls.Add(this.utcTimberFrameSettings);
			this.Name = "TimberConstructionPropertiesPage";
			resources.ApplyResources(this, "$this");
			this.tbcCommonSettings.ResumeLayout(false);
			this.tbcCommonSettings.PerformLayout();
			this.gbLayer.ResumeLayout(false);
			this.gbLayer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLayerThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numWallThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLayers)).EndInit();
			this.gbCommon.ResumeLayout(false);
			this.gbCommon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpacing)).EndInit();
			this.tbcWoodDimensionSettings.ResumeLayout(false);
			this.tbcWoodDimensionSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateWidth)).EndInit();
			this.tbcWallInterSectionSettings.ResumeLayout(false);
			this.tbcWallInterSectionSettings.PerformLayout();
			this.tbcOpeningSettings.ResumeLayout(false);
			this.tbcOpeningSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLowerDistanceToOpening)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numLateralDistanceToOpening)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpperDistanceToOpening)).EndInit();
			this.tbcFieldSettings.ResumeLayout(false);
			this.tbcFieldSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numFieldWidth)).EndInit();
			this.tbcRoofConnection.ResumeLayout(false);
			this.gbRoofConnection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraOptionSet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utcTimberFrameSettings)).EndInit();
			this.utcTimberFrameSettings.ResumeLayout(false);
			this.tbcPreview.ResumeLayout(false);
			this.tab2D.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		///   Handles a CheckedChanged event of the chkActivateTimberConstruction Control.
		/// </summary>
		///
		/// <param name="sender">
		///   Sender.
		/// </param>
		/// <param name="e">
		///   Event arguments.
		/// </param>
		private void onActivateTimberConstructionChanged(object sender, EventArgs e)
		{
			// Only unchecking acts here: the data is reset to its defaults, user field widths are
			// dropped and the controls are refilled; checking is stored on the next
			// UpdateDialogData(true).
			if (!chkActivateTimberConstruction.Checked)
			{
				var dialogData = Data as TimberConstructionProperties;
				if (dialogData != default(TimberConstructionProperties))
				{
					dialogData.ReadDefaults(new CyDialogDefaultsEventArgs(dialogData, true));
					dialogData.IsTimberConstruction = false;
					dialogData.BlockChanges = false;
					dialogData.UserFieldSizes.Clear();
					// Refilling sets this checkbox to the already unchecked value, so no further
					// CheckedChanged follows.
					UpdateDialogData(false);
				}
			}
		}

		/// <summary>
		///   Transfers the preview outline.
		/// </summary>
		///
		/// <param name="wall">
		///   The wall.
		/// </param>
		/// <param name="intersectionType">
		///   Intersection Type.
		/// </param>
		/// <param name="origin">
		///   Point of origin.
		/// </param>
		private void UpdateIntersectingWalls(BaseWall wall, IntersectionType intersectionType, Vector3 origin)
		{
			var dialogData = Data as TimberConstructionProperties;
			if (dialogData != default(TimberConstructionProperties))
				// Update Preview
				foreach (var intersection in dialogData.PreviewIntersections)
				{
					var iWall = Application.ActiveDocument.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;
					if (iWall != default(BaseWall) && intersection.ConstructionProperties != default(TimberConstructionProperties))
					{
						// A neighbour whose center line ends at origin gets the opposite type at
						// its right end; if this wall's end is Superior, the touching end becomes
						// Inferior. The clone is marked Dirty so OnFinishingDialogPage commits it.
						if (origin == iWall.CenterLine.p2)
						{
							intersection.ConstructionProperties.RightIntersection = intersectionType == IntersectionType.Superior
								? IntersectionType.Inferior
								: IntersectionType.Superior;
							intersection.Dirty = true;
						}
						// Checked separately from p2, so a neighbour whose start touches origin
						// gets the same opposite type on its left end.
						if (origin == iWall.CenterLine.p1)
						{
							intersection.ConstructionProperties.LeftIntersection = intersectionType == IntersectionType.Superior
								? IntersectionType.Inferior
								: IntersectionType.Superior;
							intersection.Dirty = true;
						}
					}
				}
		}
	}
}
