/*
 * Holds the timber-frame settings of a wall, such as member sections, stud spacing,
 * wall-intersection types, opening and spacing fields and user field sizes, and turns them into a
 * stud grid for the parent wall. The three constructors cover new objects, copies through
 * CopyValuesTo, and binary deserialization that reads the same keys GetObjectData writes. Compute
 * is the driver: unless BlockChanges is set, it removes old beams and then either rebuilds through
 * BuildGrid and RebuildFrame or, when timber construction is off, only clears the beams. BuildGrid
 * refreshes the shared axis and height, resets both field grids, places studs and fields, and
 * repositions additional beams. PolyFromWallModule flattens the wall faces and opening contours
 * into 2D polygons placed relative to the center line.
 */
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CySolid;
using Cad.CySolid.Collections;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cad.PlugIns.TimberConstruction
{
    public partial class TimberConstructionProperties : AECProperties,
        ICyDialogPageProvider,
        IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
    {

        /// <summary>
        ///     Main constructor
        /// </summary>
        /// <param name="baseObjectType">type of library object</param>
        /// <param name="subType">type of library object</param>
        public TimberConstructionProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
        {
            // Starts empty; CreateDefaultMaterials adds the transform paired with its material.
            textureTransforms = new Transform3DList();
            CreateDefaultMaterials();
        }

        /// <summary>
        ///     Copy constructor
        /// </summary>
        // ReSharper disable once SuggestBaseTypeForParameter
        public TimberConstructionProperties(TimberConstructionProperties source) : base(source)
        {
            // base(source) runs first, then CopyValuesTo gives this object new vector, grid and
            // texture-transform instances plus new List instances built from the source lists.
            source.CopyValuesTo(this);
        }

        /// <summary>
        ///     Serialization constructor
        /// </summary>
        public TimberConstructionProperties(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Each key must match the name GetObjectData writes, including the lowercase
            // "timberFieldGrid" and the singular "TextureTransform"; the "CenterLineOffset" entry
            // is written but not read, because that value is derived from the parent wall.
            IsTimberConstruction = info.GetBoolean("IsTimberConstruction");
            Spacing = info.GetDouble("Spacing");
            UseSillPlate = info.GetBoolean("UseSillPlate");
            // The "as" casts give null for a stored value of another type, while the direct casts
            // below throw InvalidCastException.
            SillPlateDimensions = info.GetValue("SillPlateDimensions", typeof(Vector2)) as Vector2;
            BottomPlateDimensions = info.GetValue("BottomPlateDimensions", typeof(Vector2)) as Vector2;
            StudDimensions = info.GetValue("StudDimensions", typeof(Vector2)) as Vector2;
            TopPlateDimensions = info.GetValue("TopPlateDimensions", typeof(Vector2)) as Vector2;
            NoggingDimensions = info.GetValue("NoggingDimensions", typeof(Vector2)) as Vector2;
            timberFieldGrid = info.GetValue("timberFieldGrid", typeof(SimpleGrid)) as SimpleGrid;
            textureTransforms = (Transform3DList) info.GetValue("TextureTransform", typeof(Transform3DList));
            // Enums are stored as their int values and cast back here.
            LeftIntersection = (IntersectionType) info.GetInt32("LeftIntersection");
            RightIntersection = (IntersectionType) info.GetInt32("RightIntersection");
            OpeningList = (List<TimberGridField>) info.GetValue("OpeningList", typeof(List<TimberGridField>));
            MiddleIntersectionBeams =
                (List<double>) info.GetValue("MiddleIntersectionBeams", typeof(List<double>));
            DifferingSpacingList =
                (List<TimberGridField>) info.GetValue("DifferingSpacingList", typeof(List<TimberGridField>));
            DefaultOpeningDistances = info.GetValue("DefaultOpeningDistances", typeof(Vector3)) as Vector3;
            LayerIndex = info.GetInt16("LayerIndex");
            UseNogging = info.GetBoolean("UseNogging");
            // A missing entry makes GetValue throw; BlockChanges is then false, and UserFieldSizes
            // keeps its empty initial list if its own read was the one that failed.
            try
            {
                UserFieldSizes =
                    info.GetValue("UserFieldSizes", typeof(List<UserFieldSize>)) as List<UserFieldSize>;
                BlockChanges = info.GetBoolean("BlockChanges");
            }
            catch (Exception)
            {
                BlockChanges = false;
            }
        }

        public bool IsTimberConstruction { get; set; }
        public double Spacing { get; set; } = 0.625;


        public bool UseSillPlate { get; set; }
        /// <summary>
        /// In each section vector x is the width and y the height, as GetWoodDimension reads them.
        /// </summary>
        public Vector2 SillPlateDimensions { get; set; } = new Vector2(0.06, 0.16);
        public Vector2 BottomPlateDimensions { get; set; } = new Vector2(0.06, 0.16);
        public Vector2 StudDimensions { get; set; } = new Vector2(0.06, 0.16);
        public Vector2 TopPlateDimensions { get; set; } = new Vector2(0.06, 0.16);
        public Vector2 NoggingDimensions { get; set; } = new Vector2(0.06, 0.16);

        private SimpleGrid timberFieldGrid = new SimpleGrid();
        public SimpleGrid TimberFieldGrid
        {
            get { return timberFieldGrid; }
            set { timberFieldGrid = value; }
        }


        /// <summary>
        /// Reset by BuildGrid to the same borders and single vertical row as the main grid; neither
        /// copied nor serialized.
        /// </summary>
        private readonly SimpleGrid previewTimberFieldGrid = new SimpleGrid();

        /// <summary>
        /// Not copied by CopyValuesTo and not serialized.
        /// </summary>
        private SimpleGrid openingGrid = new SimpleGrid();
        public SimpleGrid OpeningGrid
        {
            get { return openingGrid; }
            set { openingGrid = value; }
        }
        public IntersectionType LeftIntersection { get; set; } = IntersectionType.None;

        public IntersectionType RightIntersection { get; set; } = IntersectionType.None;

        private List<TimberGridField> openingList = new List<TimberGridField>();
        public List<TimberGridField> OpeningList
        {
            get { return openingList; }
            set { openingList = value; }
        }

        private List<double> middleIntersectionBeams = new List<double>();
        public List<double> MiddleIntersectionBeams
        {
            get { return middleIntersectionBeams; }
            set { middleIntersectionBeams = value; }
        }

        /// <summary>
        /// Rebuilt by every BuildGrid run with the distances from the axis start to each middle
        /// intersection with another timber wall; not serialized.
        /// </summary>
        private List<double> intersectionDistances = new List<double>();

        private List<PreviewIntersection> previewIntersections = new List<PreviewIntersection>();
        public List<PreviewIntersection> PreviewIntersections
        {
            get { return previewIntersections; }
            set { previewIntersections = value; }
        }



        private List<TimberGridField> differingSpacingList = new List<TimberGridField>();
        public List<TimberGridField> DifferingSpacingList
        {
            get { return differingSpacingList; }
            set { differingSpacingList = value; }
        }


        private List<InsertionBeam> eventBeams = new List<InsertionBeam>();
        private Transform3DList textureTransforms;
        private bool useUserDefinedOffsets;
        /// <summary>
        /// Set by BuildGrid for dormer walls as the height of the wall face's lowest point above
        /// the story level, and 0 for other walls.
        /// </summary>
        private double dormerBaseElevation;


        private Vector3 defaultOpeningDistances = new Vector3(0.015, 0.015, 0.015);
        public Vector3 DefaultOpeningDistances
        {
            get { return defaultOpeningDistances; }
            set { defaultOpeningDistances = value; }
        }

        /// <summary>
        /// Index into the parent wall's layout layers; OnThicknessChanged sets it to -1.
        /// </summary>
        private int layerIndex;
        public int LayerIndex
        {
            get { return layerIndex; }
            set { layerIndex = value; }
        }
        /// <summary>
        /// Signed distance from the wall center line to the middle of layer LayerIndex. Example:
        /// layer widths 0.02, 0.16 and 0.015, LayerIndex 1 and wall thickness 0.195 give 0.02 +
        /// 0.16/2 = 0.10, so the result is -0.10 + 0.0975 = -0.0025, or +0.0025 for a reversed
        /// layout. With LayerIndex -1 the loop never runs and the result is half the wall
        /// thickness, positive or negative. Without a parent wall, or with an index past the last
        /// layer, it is 0.
        /// </summary>
        public double CenterLineOffset
        {
            get
            {
                if (Parent is BaseWall wall && wall.LayoutProps.Layers.Count > LayerIndex)
                {
                    //thickness to distance to centerline
                    var overallThickness = 0.0;
                    for (var i = 0; i < LayerIndex + 1; i++)
                        overallThickness += i != LayerIndex
                            ? wall.LayoutProps.Layers[i].Width
                            : wall.LayoutProps.Layers[i].Width / 2;
                    // The layout direction decides which side of the center line the layer lies
                    // on, so the sign flips for Reverse.
                    if (wall.LayoutLocation != WallFaceLocation.Reverse)
                        return -overallThickness + wall.Thickness / 2;
                    return overallThickness - wall.Thickness / 2;
                }
                return 0.0;
            }
        }

        List<Line2> previewLines = new List<Line2>();
        public bool UseNogging { get; set; } = false;
        private bool blockChanges;
        /// <summary>
        /// When true, Compute skips removing and rebuilding beams; ClipAdditionalWoodBeams sets it
        /// for the time it takes to clip.
        /// </summary>
        public bool BlockChanges
        {
            get { return blockChanges; }
            set { blockChanges = value; }
        }

        /// <summary>
        /// BuildGrid overwrites this axis from the wall's center line on every run, so a value set
        /// here lasts only until the next rebuild.
        /// </summary>
        public Line3 CenterLine
        {
            get { return axis; }
            set { axis = value; }
        }


        /// <summary>
        /// Null throws, copying onto itself does nothing, and any other type throws before a value
        /// is touched. Vectors, the field grid and the texture transforms are copied through their
        /// copy constructors, and each list becomes a new List holding the same entries. The
        /// opening grid, preview grid, preview intersections and intersection distances are not
        /// copied.
        /// </summary>
        public override void CopyValuesTo(CyDialogData destination) {
            if (destination == null) {
                throw new BaseArgumentNullException("destination");
            }
            // no copy neccessary
            if (destination == this) {
                return;
            }


            
            if (!(destination is TimberConstructionProperties tcp))
                throw new BaseArgumentException("Parameter has not type 'TimberConstructionProperties'.", "destination");


            base.CopyValuesTo(destination);

            tcp.IsTimberConstruction = IsTimberConstruction;
            tcp.Spacing = Spacing;

            tcp.UseSillPlate = UseSillPlate;
            tcp.SillPlateDimensions = new Vector2(SillPlateDimensions);
            tcp.BottomPlateDimensions = new Vector2(BottomPlateDimensions);
            tcp.StudDimensions = new Vector2(StudDimensions);
            tcp.TopPlateDimensions = new Vector2(TopPlateDimensions);
            tcp.NoggingDimensions = new Vector2(NoggingDimensions);

            tcp.TimberFieldGrid = new SimpleGrid(timberFieldGrid);
            tcp.textureTransforms = new Transform3DList(textureTransforms);
            tcp.LeftIntersection = LeftIntersection;
            tcp.RightIntersection = RightIntersection;
            tcp.OpeningList = new List<TimberGridField>(OpeningList);
            tcp.MiddleIntersectionBeams = new List<double>(MiddleIntersectionBeams);
            tcp.DifferingSpacingList = new List<TimberGridField>(DifferingSpacingList);
            tcp.DefaultOpeningDistances = new Vector3(DefaultOpeningDistances);
            tcp.LayerIndex = LayerIndex;
            tcp.UseNogging = UseNogging;
            tcp.BlockChanges = BlockChanges;
            tcp.UserFieldSizes = new List<UserFieldSize>(UserFieldSizes);
        }

        /// <summary>
        /// Goes through the copy constructor, so a clone gets the separate instances that
        /// CopyValuesTo creates.
        /// </summary>
        public override object Clone()
        {
            return new TimberConstructionProperties(this);
        }

        /// <summary>
        /// Key names and order are what the serialization constructor reads back; enums are written
        /// as ints.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("IsTimberConstruction", IsTimberConstruction);
            info.AddValue("Spacing", Spacing);

            info.AddValue("UseSillPlate", UseSillPlate);
            info.AddValue("SillPlateDimensions", SillPlateDimensions);
            info.AddValue("BottomPlateDimensions", BottomPlateDimensions);
            info.AddValue("StudDimensions", StudDimensions);
            info.AddValue("TopPlateDimensions", TopPlateDimensions);
            info.AddValue("NoggingDimensions", NoggingDimensions);
            info.AddValue("timberFieldGrid", timberFieldGrid);
            info.AddValue("TextureTransform", textureTransforms);
            info.AddValue("LeftIntersection", (int) LeftIntersection);
            info.AddValue("RightIntersection", (int) RightIntersection);
            info.AddValue("OpeningList", OpeningList);
            info.AddValue("MiddleIntersectionBeams", MiddleIntersectionBeams);
            info.AddValue("DifferingSpacingList", DifferingSpacingList);
            info.AddValue("DefaultOpeningDistances", DefaultOpeningDistances);
            info.AddValue("LayerIndex", LayerIndex);
            info.AddValue("CenterLineOffset", CenterLineOffset);
            info.AddValue("UseNogging", UseNogging);
            info.AddValue("BlockChanges", BlockChanges);
            info.AddValue("UserFieldSizes", UserFieldSizes);
        }


        /// <summary>
        ///     Add all dialog pages used for this properties object
        /// </summary>
        /// <returns>true, if at least one page was added</returns>
        public bool AddDialogPages(CyDialogPageArgs args)
        {
            // No page is added between the two events, so any pages come from the event handlers,
            // and the method returns true whether or not a handler added one.
            var pageArgs = new AddDialogPagesEventArgs(args);
            FireAddingDialogPages(pageArgs);

            FireAddedDialogPages(pageArgs);

            return true;
        }

        public void SettingValue(PropertyInfo propertyInfo, System.Windows.Forms.UserControl optionsControl)
        {
        }
        public void SetValue(PropertyInfo propertyInfo, System.Windows.Forms.UserControl optionsControl)
        {
        }


        /// <summary>
        ///     Creates the default rafter material and its texture transform
        /// </summary>
        public override void CreateDefaultMaterials()
        {
            // Old materials and texture transforms are dropped together, so the rebuilt lists
            // again hold one material paired with one transform.
            if (materials.Count > 0)
            {
                materials.DisposeVisuMaterials();
                materials.Clear();
                textureTransforms.Clear();
            }
            // Creates the database's default material for the "aecMatRoofRafter" key.
            var mat = AECManager.MaterialDatabase.CreateMaterial(AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatRoofRafter"), false, true);
            var textureTransform = new Transform3D();
            if (mat != null)
            {
                materials.Add(mat);
                mat.LoadVisuMaterial();
                // Scales texture coordinates by the reciprocal of the texture's physical size, so
                // one repeat covers that size: a physical width of 2.0 gives a scale of 0.5. The
                // 0.00001 guard avoids dividing by zero or by a near-zero size.
                if (mat.VisuMaterial?.BaseTexture != null && Math.Abs(mat.VisuMaterial.BaseTexture.PhysicalWidth) > 0.00001
                    && Math.Abs(mat.VisuMaterial.BaseTexture.PhysicalHeight) > 0.00001)
                    textureTransform.Scale(1/mat.VisuMaterial.BaseTexture.PhysicalWidth,
                        1/mat.VisuMaterial.BaseTexture.PhysicalHeight);
            }
            // Added even when no material was created, so the list always gains one transform,
            // left unscaled when there is no material or no usable texture.
            textureTransforms.Add(textureTransform);
        }


        /// <summary>
        ///     allows to show and manipulate the texture transform list of this object in the UI's
        ///     property view
        /// </summary>
        [AssignableProperty(typeof(Cad.CyAEC.ResourceHelper), "strTextureTransform",
            AssignablePropertyType.TextualRepresentationAvailable)]
        public override Transform3DList TextureTransformList => textureTransforms;


        private List<UserFieldSize> userFieldSizes = new List<UserFieldSize>();
        internal List<UserFieldSize> UserFieldSizes
        {
            get { return userFieldSizes; }
            set { userFieldSizes = value; }
        }


        /// <summary>
        /// compute the timber construction with a given module size and the distances of the openings
        /// </summary>
        public void Compute(bool clip)
        {
            // Only a BaseWall parent gets beams built or removed; with any other parent only the
            // clip step below can run.
            var wall = Parent as BaseWall;
            if (!BlockChanges)
            {
                if (IsTimberConstruction)
                {
                    // Dormer walls are rebuilt only on a clipping pass, while other walls, and
                    // objects without a parent wall, rebuild on every call.
                    if (wall == null || !wall.IsDormerWall || clip)
                    {
                            RemoveWoodenBeams(false);
                            // Must be set before BuildGrid and RebuildFrame, which then shape the
                            // frame for a top that follows a dormer or a roof.
                            unevenTop = wall?.IsDormerWall == true || IsClippedAgainstRoof();
                            BuildGrid();
                            RebuildFrame();
                        
                    }
                }
                else
                {
                    if (wall != null)
                    {
                        // Existing beams are removed once timber construction is switched off, and
                        // the wall's foil is marked modified so it is recomputed.
                        if (wall.Children.OfType<BaseWoodenBeam>().Any())
                           RemoveWoodenBeams(true);
                        if (wall.Foil != null)
                            wall.Foil.Modified = true;
                    }
                }
            }
            // Runs on every clipping pass, even when BlockChanges stopped the rebuild.
            if(clip)
                AfterWallClipped();
        }

        /// <summary>
        /// Clips every TimberAdditionalBeam of the parent wall against the solids of all additional
        /// beams, its own included.
        /// </summary>
        public void ClipAdditionalWoodBeams()
        {
            if (Parent is BaseWall wall)
            {
                List<BaseWoodenBeam> additionalBeams =
                    wall.Children.OfType<BaseWoodenBeam>().Where(x => x is TimberAdditionalBeam).ToList();
                if (additionalBeams.Count > 0)
                {
                    //iterate through timberAdditionalBeams and clip them against the solids of all additional beams
                    var viewMansDisabled = Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.ViewManFilterTimber);
                    // View managers with the timber filter are disabled and the wall is taken out
                    // of view management while its children change, then restored below.
                    Application.ActiveDocument.ViewManRemove(wall);
                    // Keeps Compute calls triggered during clipping from rebuilding the grid; the
                    // flag is set back afterwards.
                    bool previousBlockChanges = BlockChanges;
                    BlockChanges = true;
                    // The solids are cloned before any beam is clipped, so each beam is clipped
                    // against the shapes as they were before this pass; the clones are disposed
                    // afterwards.
                    var woodSolidCollList = new SolidCollList();
                    foreach (var beam in wall.Children.OfType<BaseWoodenBeam>().Where(x => x is TimberAdditionalBeam).ToList())
                    {
                        foreach (Solid solid in beam.Solids)
                        {
                            woodSolidCollList.Add(solid.Clone() as Solid);
                        }
                    }
                    foreach (var additionalBeam in additionalBeams)
                    {
                        additionalBeam.ClipAgainstSolids(woodSolidCollList);
                    }
                    woodSolidCollList.ClearAndDispose();
                    BlockChanges = previousBlockChanges;
                    Application.ActiveDocument.ViewManInsert(wall);
                    // Re-enables the view managers only if this call was the one that disabled
                    // them.
                    if (viewMansDisabled)
                        Application.ActiveDocument.EnableAllViewMans();
                }
            }
        }

        public void OnThicknessChanged(Layer.ThicknessChangedEventArgs e)
        {
            // The event data is not used; -1 makes CenterLineOffset return half the wall thickness
            // until a valid index is set again.
            LayerIndex = -1;
        }

        /// <summary>
        /// Returns the wall face and opening contours as 2D polygons with the center line start at
        /// the origin, and outputs that center line and the number of openings added. On an
        /// exception the error is logged and whatever was built so far is returned.
        /// </summary>
        internal Poly2ExList PolyFromWallModule(BaseWall wall, bool mirrored, out Line2 centerLine,
            out int holeCount)
        {
            var wallSideMods = new Poly2ExList();
            holeCount = 0;
            centerLine = new Line2();
            try
            {
                // Defaults to sides 0 and 2. The loop takes as insideWallSide an outside side with
                // Straight location, and as outsideWallSide a side with Reverse location, the
                // latter only while the side chosen as insideWallSide is not an outside one.
                int insideWallSide = 0, outsideWallSide = 2;
                int i = 0;
                foreach (var element in wall.WallSides)
                {
                    if (wall.WallSides[i].IsOutside() && element.Location == WallFaceLocation.Straight)
                        insideWallSide = i;
                    if (!wall.WallSides[insideWallSide].IsOutside() && element.Location == WallFaceLocation.Reverse)
                        outsideWallSide = i;
                    i++;
                }
                
                var insideWallSideCollection = wall.GetWallSideFacePolys(insideWallSide);
                var outsideWallSideCollection = wall.GetWallSideFacePolys(outsideWallSide);
                // Only the first contour of each outside face poly is forced clockwise.
                foreach (var poly in outsideWallSideCollection)
                {
                    if (poly.Contours.Count > 0)
                        poly.Contours[0].Winding = Util.WindingRule.Clockwise;
                }
                var openings = wall.Children.OfType<BaseOpening>().ToList();
                // A missing or near-zero-area face falls back to the polys of the other side.
                if (insideWallSideCollection.Count == 0 || Util.Abs(insideWallSideCollection.Area) < 0.00001)
                    insideWallSideCollection.AddRange(outsideWallSideCollection);
                // Each valid gross opening contour is moved into wall space by the opening's
                // matrix and added as its own clockwise poly; holeCount counts only these.
                foreach (var opening in openings)
                {
                    var polyFromOpening = opening.GetOpeningPoly3(BaseOpening.OpeningContourType.Gross);
                    if (polyFromOpening != null && polyFromOpening.IsValid)
                    {
                        var openingPolyInWall = new Poly3(opening.GetOpeningPoly3(BaseOpening.OpeningContourType.Gross));
                        openingPolyInWall.Transform(opening.Transformation.Matrix);
                        openingPolyInWall.Winding = Util.WindingRule.Clockwise;
                        insideWallSideCollection.Add(new Poly3Ex(openingPolyInWall));
                        holeCount++;
                    }
                }

                //centerline for distances in the grid, translated to 0 to inherit all distances
                //direction of centerline must always be above and left
                var newCenterLine = new Line3(axis);
                // The faces and the center line are turned about the axis start by the axis angle,
                // then the faces alone are turned a quarter turn about X so the face lies flat for
                // the projection to 2D below.
                insideWallSideCollection.Rotate(axis.p1, Vector3.unitZ, axis.Angle);
                newCenterLine.Rotate(axis.p1, Vector3.unitZ, axis.Angle);
                insideWallSideCollection.Rotate(new Vector3(0, 0, 0), new Vector3(1, 0, 0), Math.PI / 2);


                centerLine = new Line2(newCenterLine);
                var translation = new Vector2(centerLine.p1);
                centerLine.Translate(-translation);

                // Only a collection with positive area is moved; the shift puts the center line
                // start at the origin and the first face point at z = 0.
                if (insideWallSideCollection.Area > 0.00001)
                {
                    //translate polygon to 0 with centerline
                    insideWallSideCollection.Translate(new Vector3(-translation.x, -newCenterLine.p1.z,
                        -insideWallSideCollection[0][0].Points[0].z));
                }
               
                if (mirrored)
                {
                    // The faces are mirrored by a half turn about Y, and the centerline is turned
                    // with it.
                    insideWallSideCollection.Rotate(new Vector3(centerLine.p1), Vector3.unitY, Math.PI);
                    centerLine.Rotate(centerLine.p1, Math.PI);
                }

                // Each 3D contour is projected along Z into a Poly2 and all are set clockwise, so
                // faces and opening contours share one winding in the result.
                foreach (var polyFromWall in insideWallSideCollection)
                {
                    var newPolyEx = new Poly2Ex();
                    foreach (var poly in polyFromWall.Contours)
                    {
                        poly.Winding = Util.WindingRule.Clockwise; //set all polygons of wall to cw
                        newPolyEx.AddContour(new Poly2(poly, Util.AxisType.Z));
                    }
                    wallSideMods.Add(new Poly2Ex(newPolyEx));
                }
            }
            catch (Exception ex)
            {
                Logging.Log(this, ex);
            }
            return wallSideMods;
        }


        /// <summary>
        /// Precondition: the parent must be a BaseWall, otherwise nothing changes. The steps run in
        /// order: axis, intersection distances, widths, grid reset, studs and fields, then the
        /// repositioning of additional beams against the new grid.
        /// </summary>
        public void BuildGrid(bool isPreview = false)
        {
            if (Parent is BaseWall wall)
            {
                axis = new Line3(wall.CenterLine);
                // For the preview the axis is stretched to the outside face's X extent in the
                // wall's own direction. Example: an axis from x = 0 to 5 and a face from x = -0.1
                // to 5.1 give an axis from -0.1 to 5.1; if the axis runs the other way, p1 gets
                // the maximum instead. Both rotations are about the origin, so turning back by the
                // same angle restores the wall direction.
                if (isPreview)
                {
                    // center line must be adjusted to outside wallSide so the center line is in the right distance
                    // so the fields are appropriately set when preview is active
                    Poly3ExList wallSide = wall.GetWallSideFacePolys(wall.WallSides[0].IsOutside() ? 0 : 2);
                    wallSide.Rotate(Vector3.zeroVector, Vector3.unitZ, -wall.CenterLine.Angle);
                    double minX = double.MaxValue;
                    double maxX = double.MinValue;
                    foreach (var poly3 in wallSide)
                    {
                        double polyMinX = poly3[0].GetPointMin(Util.AxisType.X).x;
                        if (polyMinX < minX)
                            minX = polyMinX;

                        double polyMaxX = poly3[0].GetPointMax(Util.AxisType.X).x;
                        if (polyMaxX > maxX)
                            maxX = polyMaxX;
                    }
                    axis.Rotate(Vector3.zeroVector, Vector3.unitZ, -wall.CenterLine.Angle);
                    if (axis.p1.x < axis.p2.x)
                    {
                        axis.p1.x = minX;
                        axis.p2.x = maxX;
                    }
                    else
                    {
                        axis.p2.x = minX;
                        axis.p1.x = maxX;
                    }
                    axis.Rotate(Vector3.zeroVector, Vector3.unitZ, wall.CenterLine.Angle);
                }

                intersectionDistances.Clear();
                //get middleIntersectionBeams for preview
                CalculationBasis(wall, isPreview, false);
                //go through all wallIntersections
                //get distance from lower left corner to intersection
                foreach (var wallIntersection in (wall.intersectedWalls).OfType<IntersectionWall>())
                {
                    // Only walls whose properties are timber construction, whose center line meets
                    // the axis, and whose intersection is in the middle contribute. Example: an
                    // axis starting at (0,0,0) and an intersection at (2.5,0,0) add 2.5.
                    var intersectedWall = Application.ActiveDocument.FindBaseObjectByGuid(wallIntersection.WallGuid) as BaseWall;
                    var props = intersectedWall?.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
                    if (props != null && props.IsTimberConstruction)
                    {
                        var intersection = intersectedWall.CenterLine.IntersectionNew(axis);
                        if (intersection.IsIntersecting && wallIntersection.Location == IntersectionLocation.Middle)
                        {
                            intersectionDistances.Add(axis.p1.GetDistanceTo(intersection.Intersection3));
                        }
                    }
                }

                // All four values are widths, the x of each section vector; with the default
                // sections each is 0.06.
                var sillThickness = GetWoodDimension(TimberFramePartType.SillPlate, true);
                var bottomThickness = GetWoodDimension(TimberFramePartType.BottomPlate, true);
                var topThickness = GetWoodDimension(TimberFramePartType.TopPlate, true);
                var studThickness = GetWoodDimension(TimberFramePartType.Stud, true);

                //redefine height because of differences with lower level loft
                height = wall.Height;
                if (Math.Abs(height - wall.Height) > 0.00001)
                    height -= wall.LowerLevel;

                //define height and left
                timberFieldGrid.BorderLeft = axis.p1.x;
                // The grid starts at the axis start and has the wall height as its top, with a
                // single vertical row from 0 to that height until stud placement splits it.
                timberFieldGrid.BorderTop = height;
                //at the beginning only vertical fields
                timberFieldGrid.Rows.Clear();
                timberFieldGrid.Rows.Add(new GridRowBase(GridOrientation.Vertical, wall,0, height));

                previewTimberFieldGrid.BorderLeft = axis.p1.x;
                previewTimberFieldGrid.BorderTop = height;
                previewTimberFieldGrid.Rows.Clear();
                previewTimberFieldGrid.Rows.Add(new GridRowBase(GridOrientation.Vertical, wall,0, height));

                useUserDefinedOffsets = true;
                if (!useUserDefinedOffsets)
                    TransformStudGridsByOpeningFields(sillThickness, bottomThickness, topThickness,
                        studThickness);
                else
                {
                    //get LowerPoint of Wall Cross, determining model for BuildDormerTimberConstruction
                    //Lower Point is equivalent to Bottom Plate 
                    var outsideFacePolys = wall.GetWallSideFacePolys(wall.WallSides[0].IsOutside() ? 0 : 2);
                    // Example: a face bottom at z = 3.4 on a story at level 2.8 gives 0.6 for a
                    // dormer wall.
                    dormerBaseElevation = outsideFacePolys.GetBBox().min.z;
                    dormerBaseElevation -= wall.ParentStory.Level;
                    if(!wall.IsDormerWall)
                         dormerBaseElevation = 0;
                    // Studs, opening adaptation and stud fields all take the same base elevation,
                    // and the fields are created only after studs and openings are in place.
                    SetStudsOnUserDefinedOffsets(sillThickness, bottomThickness, topThickness,
                        studThickness, dormerBaseElevation);
                    AdaptOpeningsToWallInnerPoly(wall, dormerBaseElevation);
                    CreateStudFields(dormerBaseElevation);
                }

                var additionalBeams =
                    wall.Children.OfType<BaseWoodenBeam>().Where(x => x is TimberAdditionalBeam).ToList();
                // Loops over a snapshot list, so removing a beam from the wall's children does not
                // disturb the loop. A beam whose UpdateGridPosition returns false is removed from
                // both the document and the wall.
                for (var i = 0; i < additionalBeams.Count; i++)
                {
                    if (!((TimberAdditionalBeam)additionalBeams[i]).AdditionalBeamProps.UpdateGridPosition(wall, timberFieldGrid))
                    {
                        wall.Document.Remove(additionalBeams[i]);
                        wall.Children.Remove(additionalBeams[i]);
                    }
                }
            }
        }

        /// <summary>
        /// retrieve the width or the height of the given timber frame part
        /// </summary>
        public double GetWoodDimension(TimberFramePartType framePartType, bool retrieveWidth = true)
        {
            // Returns x for a width and y for a height. Example: StudDimensions (0.06, 0.16) gives
            // 0.06 as width and 0.16 as height. Part types with no case of their own use the sill
            // plate values, and an exception, such as one from a null section vector, is logged
            // and gives 0.
            try
            {
                switch (framePartType)
                {
                    case TimberFramePartType.SillPlate:
                        return retrieveWidth ? SillPlateDimensions.x : SillPlateDimensions.y;
                
                    case TimberFramePartType.BottomPlate:
                        return retrieveWidth ? BottomPlateDimensions.x : BottomPlateDimensions.y;
                    
                    case TimberFramePartType.Stud:
                        return retrieveWidth ? StudDimensions.x : StudDimensions.y;

                    case TimberFramePartType.TopPlate:
                        return retrieveWidth ? TopPlateDimensions.x : TopPlateDimensions.y;

                    case TimberFramePartType.Nogging:
                        return retrieveWidth ? NoggingDimensions.x : NoggingDimensions.y;
                    default:
                        return retrieveWidth ? SillPlateDimensions.x : SillPlateDimensions.y;
                }
            }
            catch (Exception ex)
            {
                Logging.Log(this, ex);
                return 0;
            }
        }
    }
}
