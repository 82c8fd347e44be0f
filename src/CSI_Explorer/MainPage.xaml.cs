/*
 * Turns a received model file into an interactive 3D view. OpenReceivedFile reads the bytes left
 * in FileOpenerShared, picks a SafeDatabase or EtabsDatabase parser from the first four bytes, and
 * reruns InitAsync. InitAsync converts the model's lines and shell outlines into LineData and
 * PolygonData and serializes them to camelCase JSON. BuildHtmlWithOrbitControls then embeds that
 * JSON, together with the packaged three.js and OrbitControls scripts, in a single HTML page. The
 * page is shown in webView and the model description in tbx, and the csiDatabase field carries the
 * current model between calls.
 */
using System.Text;
using System.Text.Json;
using CSI_Explorer.ETABS;

namespace CSI_Explorer
{
    /// <summary>
    /// One segment in viewer coordinates; after camelCase serialization its properties become x1
    /// through z2, which the page script reads by those exact names.
    /// </summary>
    public class LineData
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double Z1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public double Z2 { get; set; }
    }

    /// <summary>
    /// A polygon vertex in viewer coordinates, read by the page script as pt.x, pt.y and pt.z.
    /// </summary>
    public class Point3
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /// <summary>
    /// Vertex list for one shell face; the script skips any face with fewer than three points and
    /// fans the rest into triangles from the first vertex.
    /// </summary>
    public class PolygonData
    {
        public List<Point3> Points { get; set; } = new List<Point3>();
    }

    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Currently loaded model; while it is null, InitAsync renders an empty scene and leaves
        /// tbx untouched.
        /// </summary>
        CsiDatabase csiDatabase;

        /// <summary>
        /// Holds the most recently constructed page, assigned in the constructor.
        /// </summary>
        static internal MainPage mainPage;

        private double bay = 4;
        private double height = 3;
        private int baysX = 2;
        private int baysY = 2;
        private int floors = 2;

        public MainPage()
        {
            InitializeComponent();
            mainPage = this;

            // A file that arrived before the page existed is loaded here; the InitAsync call below
            // still renders whatever csiDatabase holds at that moment, and the dispatched handler
            // calls InitAsync again after parsing.
            if (FileOpenerShared.FileUriToOpen != null)
                OpenReceivedFile();

            InitAsync();
        }

        internal void OpenReceivedFile()
        {
            // The work is posted to the page's dispatcher so that parsing and the tbx and webView
            // updates run on the UI thread.
            Dispatcher.Dispatch(() =>
            {
                if (FileOpenerShared.FileUriToOpen != null)
                {
                    try
                    {
                        byte[] filedata = FileOpenerShared.FileUriToOpen;
                        CsiDatabase db = null;
                        // Payloads of 5000 bytes or fewer, or with an unrecognised header, leave
                        // db null; the first four bytes are decoded as UTF-8 and lowercased, so
                        // "SAFE" and "ETAB" also match.
                        if (filedata != null && filedata.Length > 5000)
                        {
                            string firstFg = Encoding.UTF8.GetString(filedata, 0, 4).ToLower();
                            if (firstFg == "safe")
                            {
                                var sdb = new SafeDatabase(filedata);
                                // A SAFE file whose isVersion20 flag is set is parsed again with
                                // EtabsDatabase, and the SafeDatabase result is discarded.
                                if (sdb.isVersion20)
                                    db = new EtabsDatabase(filedata);
                                else
                                    db = sdb;
                            }
                            else if (firstFg == "etab")
                            {
                                db = new EtabsDatabase(filedata);
                            }
                        }
                        // Falling back to the existing csiDatabase keeps the previous model on
                        // screen when the new file is not recognised.
                        csiDatabase = db ?? csiDatabase;
                        InitAsync();
                    }
                    catch (Exception)
                    {
                    }
                    // Cleared after success and after a swallowed exception alike, so the same
                    // bytes are not loaded again by a later call.
                    FileOpenerShared.FileUriToOpen = null;
                }
            });
        }

        private async Task InitAsync()
        {
            var lines = new List<LineData>();
            var polygons = new List<PolygonData>();

            if (csiDatabase != null)
            {
                // Draw3D is called before drawLines and drawShells are read.
                csiDatabase.Draw3D();
                csiDatabase.drawLines.ForEach(x =>
                {
                    // Each coordinate is divided by 100 and mapped from (x, y, z) to (x, z, -y), a
                    // rotation that puts the source Z axis on three.js's Y axis, which its camera
                    // and OrbitControls treat as up by default; for example, (250, 400, 300)
                    // becomes (2.5, 3, -4).
                    lines.Add(new LineData
                    {
                        X1 = (x.P1.X) / 100,
                        Y1 = (x.P1.Z) / 100,
                        Z1 = -(x.P1.Y) / 100,
                        X2 = (x.P2.X) / 100,
                        Y2 = (x.P2.Z) / 100,
                        Z2 = -(x.P2.Y) / 100
                    });
                });

                csiDatabase.drawShells.ForEach(mesh =>
                {
                    var pg = new PolygonData();
                    // Distinct drops repeated points according to the point type's equality, such
                    // as a closing vertex equal to the first, before the same scaling and axis
                    // mapping used for lines is applied.
                    pg.Points.AddRange(mesh.points.Distinct().Select(p => new Point3 { X = p.X / 100, Y = p.Z / 100, Z = -p.Y / 100 }));
                    polygons.Add(pg);
                });

                // The description replaces tbx's text only when a model is loaded; otherwise the
                // text it already held stays.
                tbx.FlowDirection = FlowDirection.LeftToRight;
                tbx.Text = csiDatabase.Description();
            }

            // After camelCase conversion these names become data.lines and data.polygons in the
            // page script, so renaming a property here or in LineData, Point3 or PolygonData
            // breaks the drawing.
            var payload = new { lines = lines, polygons = polygons };

            var settings = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };

            string jsonData = JsonSerializer.Serialize(payload, settings);

            // Both libraries are read from the app package on every render and inlined into the
            // page, so the WebView does not fetch them from anywhere.
            string threeJs = await ReadAppPackageFileAsStringAsync("three.min.js");
            string orbitJs = await ReadAppPackageFileAsStringAsync("OrbitControls.js");
            string html = BuildHtmlWithOrbitControls(jsonData, threeJs, orbitJs);

            // Assigning a new HtmlWebViewSource reloads the WebView and replaces the previous
            // scene.
            webView.Source = new HtmlWebViewSource { Html = html };
        }

        /// <summary>
        /// Returns the file's full text, or on any failure a JavaScript block comment that names
        /// the file and the error, so the script tag it is placed in still contains valid
        /// JavaScript.
        /// </summary>
        private async Task<string> ReadAppPackageFileAsStringAsync(string filename)
        {
            try
            {
                using var stream = await FileSystem.OpenAppPackageFileAsync(filename);
                using var reader = new StreamReader(stream);
                return await reader.ReadToEndAsync();
            }
            catch (Exception ex)
            {
                // مقدار خالی تا صفحه کرش نکند
                return $"/* ERROR reading {filename}: {ex.Message} */";
            }
        }

        /// <summary>
        /// Assembles one self-contained page in this order: three.js, then OrbitControls, then the
        /// drawing script with the model JSON assigned to const data; OrbitControls is created as
        /// THREE.OrbitControls, so it must come after three.js.
        /// </summary>
        private string BuildHtmlWithOrbitControls(string jsonData, string threeJs, string orbitControlsJs)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<!doctype html>");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta charset='utf-8'>");
            sb.AppendLine("<meta name='viewport' content='width=device-width, initial-scale=1.0'>");
            sb.AppendLine("<style>html,body{height:100%;margin:0;}canvas{display:block;width:100%;height:100%}</style>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");

            // inject three
            sb.AppendLine("<script>");
            sb.AppendLine(EscapeForHtml(threeJs));           // three.js (UMD)
            sb.AppendLine("</script>");

            // inject OrbitControls (UMD) - placed after three
            sb.AppendLine("<script>");
            sb.AppendLine(EscapeForHtml(orbitControlsJs));
            sb.AppendLine("</script>");

            // main drawing script
            sb.AppendLine("<script>");
            // Serialized JSON is a valid JavaScript object literal, so it is inserted directly as
            // the value of data.
            sb.AppendLine("const data = " + jsonData + ";");
            // The script fits the camera to the data. It takes the bounding box of every line end
            // and polygon vertex, aims at the box's center, and sets radius to 1.5 times the
            // largest box side, but at least 1 (10 when there are no points); an 8 x 6 x 4 box
            // gives radius 12 and a camera offset of (12, 7.2, 12) from the center. Polygons are
            // fanned from vertex 0, so five points give triangles (0,1,2), (0,2,3) and (0,3,4).
            sb.AppendLine(@"
// scene and renderer
const scene = new THREE.Scene();
scene.background = new THREE.Color(0xf7f7f7);

const renderer = new THREE.WebGLRenderer({antialias:true});
renderer.setPixelRatio(window.devicePixelRatio || 1);
renderer.setSize(window.innerWidth, window.innerHeight);
document.body.appendChild(renderer.domElement);

// compute points
let pts = [];
if (data.lines) data.lines.forEach(l => { pts.push(new THREE.Vector3(l.x1,l.y1,l.z1)); pts.push(new THREE.Vector3(l.x2,l.y2,l.z2)); });
if (data.polygons) data.polygons.forEach(p => p.points.forEach(pt => pts.push(new THREE.Vector3(pt.x,pt.y,pt.z))));

let center = new THREE.Vector3(0,0,0);
let radius = 10;
if (pts.length > 0) {
    let min = pts[0].clone(), max = pts[0].clone();
    pts.forEach(p => { min.min(p); max.max(p); });
    center.addVectors(min,max).multiplyScalar(0.5);
    const size = new THREE.Vector3().subVectors(max,min);
    radius = Math.max(size.x, size.y, size.z);
    radius = Math.max(1, radius * 1.5);
} else {
    radius = 10;
}

const camera = new THREE.PerspectiveCamera(45, window.innerWidth/window.innerHeight, 0.01, 1000);
camera.position.set(center.x + radius, center.y + radius*0.6, center.z + radius);
camera.lookAt(center);

// lights
const ambient = new THREE.AmbientLight(0x999999, 0.8);
scene.add(ambient);
const dir = new THREE.DirectionalLight(0xffffff, 0.9);
dir.position.set(5,10,7);
scene.add(dir);

// materials
const matLine = new THREE.LineBasicMaterial({ color: 0x1565c0, linewidth: 2 });
const matPoly = new THREE.MeshPhongMaterial({ color: 0x404040, side: THREE.DoubleSide, transparent:true, opacity:0.6 });

// draw lines
if (data.lines) {
    data.lines.forEach(l => {
        const g = new THREE.BufferGeometry().setFromPoints([
            new THREE.Vector3(l.x1,l.y1,l.z1),
            new THREE.Vector3(l.x2,l.y2,l.z2)
        ]);
        const line = new THREE.Line(g, matLine);
        scene.add(line);
    });
}

// draw polygons (3D, no XY limitation)
if (data.polygons) {
    data.polygons.forEach(p => {
        if (!p.points || p.points.length < 3) return;

        const geometry = new THREE.BufferGeometry();

        // vertices
        const vertices = [];
        p.points.forEach(pt => {
            vertices.push(pt.x, pt.y, pt.z);
        });
        geometry.setAttribute('position', new THREE.Float32BufferAttribute(vertices, 3));

        // indices (fan triangulation)
        const indices = [];
        for (let i = 1; i < p.points.length - 1; i++) {
            indices.push(0, i, i + 1);
        }
        geometry.setIndex(indices);

        geometry.computeVertexNormals();

        const mesh = new THREE.Mesh(geometry, matPoly);
        scene.add(mesh);
    });
}

// OrbitControls (UMD)
const controls = new THREE.OrbitControls(camera, renderer.domElement);
controls.target.copy(center);
controls.update();

function animate() {
    requestAnimationFrame(animate);
    renderer.render(scene, camera);
}
animate();

window.addEventListener('resize', () => {
    camera.aspect = window.innerWidth / window.innerHeight;
    camera.updateProjectionMatrix();
    renderer.setSize(window.innerWidth, window.innerHeight);
});
");
            sb.AppendLine("</script>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        // For safe embedding into HTML, simple escape of <script> sequences not done here because
        // we insert library files which are JS. If files contain "</script>" this may break; usually they don't.
        private static string EscapeForHtml(string s)
        {
            // Only null is changed, into an empty string; any other text is returned as it is.
            return s ?? "";
        }

        private async void OnCounterClicked(object sender, EventArgs e)
        {
            // Navigates by the route name registered in AppShell, so the two strings must match.
            await Shell.Current.GoToAsync("AboutPage");
        }
    }
}
