using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Diagnostics;
using VeldaRia;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
    public partial class VisFramework : ContentControl
    {
        #region Methods

        /// <summary>
        /// Gets a list of supported visualization names
        /// (public)
        /// </summary>
        public List<string> GetSupportedVisualizations()
        {
            List<string> namesFinal = new List<string>();
            Type[] types = System.Reflection.Assembly.GetExecutingAssembly().GetTypes();
            foreach (Type type in types)
            {
                // Only direct subclasses of Visualization are asked. A deeper subclass is never
                // found, either here or in GetChartType.
                if (type.BaseType == typeof(Visualization))
                {
                    List<string> names = new List<string>();
                    try
                    {
                        MethodInfo method = type.GetMethod("GetSupportedVisualizations", BindingFlags.Static | BindingFlags.Public);
                        if (method != null)
                        {
                            names = (List<string>)method.Invoke(null, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("GetSupportVisualizations exception: " + ex.ToString());
                        // A type whose query throws adds nothing to the list, and the other types
                        // are still asked.
                        names = new List<string>();
                    }
                    // A subtype without the static method, such as SampleVis, adds nothing.
                    namesFinal.AddRange(names);
                }
            }
            namesFinal.Sort();

            return namesFinal;
        }

        public Visualization.ChartType GetChartType(string visualizationName, out Type visType)
        {
            Type[] types = System.Reflection.Assembly.GetExecutingAssembly().GetTypes();
            object[] args = new object[1];
            args[0] = visualizationName;
            Visualization.ChartType ctype = Visualization.ChartType.ctNotSupported;
            foreach (Type type in types)
            {
                if (type.BaseType == typeof(Visualization))
                {
                    try
                    {
                        MethodInfo method = type.GetMethod("GetChartType", BindingFlags.Static | BindingFlags.Public);
                        if (method != null)
                        {
                            // The first type that returns a supported chart type wins, in assembly
                            // type order, so two types that claim the same name leave the second
                            // unreachable.
                            ctype = (Visualization.ChartType)method.Invoke(type, args);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("GetChartType exception: " + ex.ToString());
                        ctype = Visualization.ChartType.ctNotSupported;
                    }
                    if (ctype != Visualization.ChartType.ctNotSupported)
                    {
                        visType = type;
                        return ctype;
                    }
                }
            }
            visType = null;
            return Visualization.ChartType.ctNotSupported;
        }

        /// <summary>
        /// Copy a DataTable, but add in an PelviFenId column.  This will be used to manage
        /// animation by uniquely identifying data items.
        /// </summary>
        /// <param name="fromTable"></param>
        /// <returns></returns>
        public static DataTable CopyAndPrepTable(DataTable fromTable)
        {
            DataTable toTable = new DataTable();
            int numCols = fromTable.Columns.Count;
            DataColumn dtColumn = null;

            for (int i = 0; i < numCols; i++)
            {
                string colName = fromTable.Columns[i].ColumnName;
                Type t = fromTable.Columns[i].DataType;
                DataColumn col = toTable.Columns.Add(colName, t);
                // An existing PelviFenId column is copied like any other column and given neither a
                // primary key nor auto-increment, so its values must already be unique.
                if (colName == "PelviFenId")
                {
                    dtColumn = col;
                }
            }

            // unique id column can be externally identified by name, PelviFenId
            if (dtColumn == null)
            {
                // A new id column is filled by auto-increment as rows are added, because the copy
                // loop below sets only the source columns. As a primary key, it identifies items
                // across animations.
                dtColumn = new DataColumn("PelviFenId", Type.GetType("System.Int32"));
                dtColumn.AutoIncrement = true;
                toTable.Columns.Add(dtColumn);
                toTable.PrimaryKey = new DataColumn[] { dtColumn };
            }

            for (int i = 0; i < fromTable.Rows.Count; i++)
            {
                DataRow newRow = toTable.NewRow();
                DataRow oldRow = fromTable.Rows[i];

                for (int j = 0; j < numCols; j++)
                {
                    // Columns are copied by position. The added id column comes after all source
                    // columns, so the indices line up.
                    newRow[j] = oldRow[j];
                }

                toTable.Rows.Add(newRow);
            }
            return toTable;
        }

        public void GetScreenUnits(out float width, out float height)
        {
            if (CurrentView.UsingOrthtoCamera)
            {
                width = floView.Width;
                height = floView.Height;
            }
            else
            {
                // In perspective, the world point at the screen origin is half the visible extent
                // on each axis. For example, a point at (-4,3) gives a width of 8 and a height of
                // 6.
                Point3D pt = CurrentView.ScreenToWorld(new Point3D(0, 0, 0));
                width = (float)(Math.Abs(pt.X) * 2.0);
                height = (float)(Math.Abs(pt.Y) * 2.0);
            }
        }

        /// <summary>
        /// Get the number of world units per pixel (for axis sizes and such)
        /// </summary>
        public float GetUnitsPerPixel()
        {
            float height = floView.Height;
            Point3D pt = CurrentView.ScreenToWorld(new Point3D(0, 0, 0));
            float myheight = (float)(Math.Abs(pt.Y) * 2.0);
            // This is world height divided by pixel height. For example, 6 world units over 600
            // pixels gives 0.01 units per pixel.
            return myheight / height;
        }

        /// <summary>
        /// get color based on id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Color GetColor(int id)
        {
            return options.GetColor(id);
        }
        #endregion

        #region Views


        /// <summary>
        /// Display a new view (2D or 3D) of this framework
        /// </summary>
        /// <param name="vDim"></param>
        public void ChangeView(ViewDim vDim)
        {
            // Setting the same dimension again does nothing, so the camera is not re-animated.
            if (vDim == currentViewDim) return;
            currentViewDim = vDim;
            UpdateView();
        }

           /// <summary>
        /// Display a new view (2D or 3D) of this framework
        /// </summary>
        public void UpdateView()
        {
            const float angle = (float)(0.25 * Math.PI);    // perspective
            // A perspective camera is given the 45-degree angle in radians as its zoom, while an
            // orthographic camera uses 1.
            float zoom = floView.UsingOrthtoCamera ? 1 : angle;
            Point3D posDef = new Point3D(0.0, 0.0, 0.0);
            if (currentViewDim == ViewDim.view2D)
            {
                SetViewPoint(new Point3D(0.0, 0.0, 15.0), posDef, zoom);
            } 
            else
            {
                Point3D pos = new Point3D(7.0, 7.0, 25.0); // base value
                if (visualizations.Count > 0)
                {
                    Visualization visFirst = visualizations[0];
                    if (visFirst.CurDataSeriesCount == 2)
                    {
                        pos.Y = pos.X = 10.0;
                        pos.Z = 60.0;       // really should be based on axis dimensions
                    }                        
                    else if (visFirst.CurDataSeriesCount > 2)
                    {
                        pos.Y = pos.X = 10.0;
                        // Each series beyond two moves the orthographic 3D camera 20 units further
                        // back. For example, 4 series give Z = 60 + 20 × 2 = 100.
                        pos.Z = 60.0 + 20.0 * (visFirst.CurDataSeriesCount - 2);       // really should be based on axis dimensions
                    }
                }
                posDef = new Point3D(0.0, 0.0, 0.0);
                if (floView.UsingOrthtoCamera)
                {
                    SetViewPoint(pos, posDef, 0.8f);
                }
                else
                {
                    // The perspective 3D camera always uses this fixed position, ignoring the
                    // series-based position computed above.
                    SetViewPoint(new Point3D(8, 4, 18), posDef, zoom);
                }
            }
        }


        #endregion

        #region Tooltips

        public void ResetTooltip()
        {
            toolTipTimer.Stop();
            visToolTip.Content = "";
            visToolTip.IsOpen = false;
        }
        public void SetTooltip(string text)
        {
            toolTipTimer.Stop();
            this.ToolTip = visToolTip;
            visToolTip.Content = text;
            double delay = ToolTipService.GetInitialShowDelay(this);
            // The timer waits the control's initial show delay. Each call restarts it, so only the
            // latest text opens.
            toolTipTimer.Interval = TimeSpan.FromMilliseconds(delay);
            toolTipTimer.Start();
        }

        private void toolTipTimer_Tick(object sender, EventArgs e)
        {
            toolTipTimer.Stop();
            // Check if the mouse button is held
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                visToolTip.IsOpen = true;
            }
        }
        #endregion

        #region Drawing Tools

        public FloTile CreateTile()
        {
            FloTile tile = floView.CreateTile(null);
            return tile;
        }

        public FloTile CreateTile(Brush aBrush)
        {
            FloTile tile = floView.CreateTile(aBrush);
            return tile;
        }

        /// <summary>
        /// Create a flo tile widget textured by the brush from the given file
        /// </summary>
        public FloTile CreateTile(FloContainer container, float x, float y, float z, string filename)
        {
            Brush aBrush = FloUtils.CreateBrush(filename);
            FloTile tile = floView.CreateTile(aBrush);
            tile.SetContainer(container);
            tile.SetPosition(x, y, z);
            return tile;
        }

        public FloTile CreateTile(FloContainer container, float x, float y, float z, float ax, float ay, float az, Color col)
        {
            FloTile rect = floView.CreateTile(ax, ay, az, col);
            rect.SetContainer(container);
            rect.SetPosition(x, y, z);
            return rect;
        }

        public FloBox CreateBox(FloContainer container, float x, float y, float z, float ax, float ay, float az, Color col)
        {
            FloBox rect = floView.CreateBox(ax, ay, az, col);
            if (rect != null)
            {
                rect.SetContainer(container);
                rect.SetPosition(x, y, z);
            }
            return rect;
        }

        public VisData CreateVisData(
            FloContainer container,
            float x, float y, float z, 
            float ax, float ay, float az, 
            int series, int itemId)
        {
            Color col = GetColor(series);
            VisData vd = new VisData(floView, ax, ay, az, col);
            if (vd != null)
            {
                vd.NewItem = true;
                vd.Series = series;
                vd.Id = itemId;
                vd.SetContainer(container);
                vd.SetPosition(x, y, z);
                vd.SelectedBrush = options.SelectedBrush;
            }

            // The handler is attached even when the shape never changes, and the texture is set
            // once right away so new items start with the right bar texture.
            vd.ShapeTypeChanged += new EventHandler(item_ShapeTypeChanged);
            ProcessShapeTypeChange(vd);
            return vd;
        }

        void item_ShapeTypeChanged(object sender, EventArgs e)
        {
            VisData item = (VisData)sender;
            ProcessShapeTypeChange(item);
        }

        void ProcessShapeTypeChange(VisData item)
        {
            item.UpdateBarTexture(this);
        }

        public Brush CreateBrush(string filename, int width)
        {
            // Setup a tilable brush for the probability indicators
            Uri uri = FloUtils.FilenameToUri(filename);
            BitmapImage probBrushImage = new BitmapImage(uri);
            // The brush is scaled to the given width while keeping the image's aspect ratio. For
            // example, a 200×100 image at width 50 gives 50×25.
            System.Drawing.Size probBrushSize = new System.Drawing.Size( width, (int)((float)width * (float)probBrushImage.Height / (float)probBrushImage.Width) );
            DrawingGroup probBrushDrawing = new DrawingGroup();
            using (DrawingContext drawingContext = probBrushDrawing.Open())
            {
                drawingContext.DrawImage(probBrushImage, new System.Windows.Rect(0, 0, probBrushSize.Width, probBrushSize.Height));
            }
            DrawingImage probBrushDrawingImage = new DrawingImage(probBrushDrawing);
            ImageBrush probBrush = new ImageBrush(probBrushDrawingImage);
            return probBrush ;

        }
        #endregion

        #region Text Labels

        public VisText CreateText()
        {
            return new VisText(this);
        }

        public VisText CreateText(FloContainer container, string inText, float scale, float x, float y, float z, Color col)
        {
            VisText vt = new VisText(this);
            vt.Text = inText;
            vt.SetContainer(container);
            vt.Color = col;
            vt.SetScale(scale);
            vt.SetPosition(x, y, z);
            return vt;
        }

        public VisText CreateText(FloContainer container, string inText, Color col)
        {
            VisText vt = new VisText(this);
            vt.Text = inText;
            vt.SetContainer(container);
            vt.Color = col;
            return vt;
        }
        #endregion

        #region Containers

        public FloContainer CreateContainer(FloContainer container, float x, float y, float z)
        {
            FloContainer flo = new FloContainer(floView);
            flo.SetContainer(container);
            flo.SetPosition(x, y, z);
            // The container is for grouping and positioning only and does not draw itself.
            flo.DrawSelf = false;
            return flo;
        }
        #endregion

        #region Camera
        /// <summary>
        /// Setup for animation of view point
        /// </summary>
        /// <param name="position"></param>
        /// <param name="lookatPt"></param>
        /// <param name="zoom">Use angle for perspective, 1.0f for ortho.</param>
        public void SetViewPoint(Point3D position, Point3D lookatPt, float zoom)
        {
            if (floView != null)
            {
                // add most recent view point
                FloAnim fa = new FloAnim(floView);
                // All three camera keyframes share the one-second time, so position, target and
                // zoom arrive together.
                double time = 1.0;
                fa.AddKeyframe("CameraPosition", position, time);
                fa.AddKeyframe("LookAtPoint", lookatPt, time);
                fa.AddKeyframe("ZoomFactor", zoom, time);

                fa.StartAnimation();
            }
        }
        #endregion

        public string AutoVisualize(DataTable table)
        {
            // Always returns "Bar Chart", regardless of the table.
            return "Bar Chart";
        }

        public string ChooseVisualizer(DataTable table)
        {
            return "Bar Chart";
        }
    }
}
