// Stand-in for System.Web.Optimization (Microsoft.AspNet.Web.Optimization), which is not served here:
// bundles of style sheets, rendered as one link per included file (the library's unoptimized mode).
using System.Collections.Generic;
using System.Text;

namespace System.Web.Optimization
{
    public class Bundle
    {
        private readonly List<string> _files = new List<string>();

        public Bundle(string virtualPath)
        {
            Path = virtualPath;
        }

        public string Path { get; private set; }

        internal IEnumerable<string> Files
        {
            get { return _files; }
        }

        public virtual Bundle Include(params string[] virtualPaths)
        {
            _files.AddRange(virtualPaths);
            return this;
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath)
            : base(virtualPath)
        {
        }
    }

    public class BundleCollection
    {
        private readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>(StringComparer.OrdinalIgnoreCase);

        public void Add(Bundle bundle)
        {
            _bundles[bundle.Path] = bundle;
        }

        internal Bundle GetBundleFor(string virtualPath)
        {
            Bundle bundle;
            _bundles.TryGetValue(virtualPath, out bundle);
            return bundle;
        }
    }

    public static class BundleTable
    {
        private static readonly BundleCollection _bundles = new BundleCollection();

        public static BundleCollection Bundles
        {
            get { return _bundles; }
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            var html = new StringBuilder();

            foreach (var path in paths)
            {
                // In this stub, a path with no registered bundle gives null and then a
                // NullReferenceException, whereas the library renders such a path as a link to the
                // file itself.
                foreach (var file in BundleTable.Bundles.GetBundleFor(path).Files)
                {
                    html.AppendFormat("<link href=\"{0}\" rel=\"stylesheet\"/>", HttpUtility.HtmlAttributeEncode(VirtualPathUtility.ToAbsolute(file)));
                    html.AppendLine();
                }
            }

            return new HtmlString(html.ToString());
        }
    }
}
