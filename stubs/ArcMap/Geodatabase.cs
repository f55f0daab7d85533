// Stand-in for ArcMap's data access API (ESRI.ArcGIS.Geodatabase and .DataSourcesRaster): the
// query, cursor and dataset interfaces the add-in calls, and a raster workspace that opens the
// files of a folder.
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriSpatialRelEnum
    {
        esriSpatialRelIntersects = 1
    }

    public interface IQueryFilter
    {
    }

    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
    }

    public class SpatialFilterClass : ISpatialFilter
    {
        public IGeometry Geometry { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }
    }

    public interface IFeature
    {
        IGeometry Shape { get; }
    }

    public interface ICursor
    {
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
    }

    public interface ISelectionSet
    {
        void Search(IQueryFilter queryFilter, bool recycling, out ICursor cursor);
    }

    public interface IDataset
    {
    }

    public interface IGeoDataset
    {
        ISpatialReference SpatialReference { get; }
    }

    public interface IRasterDataset : IDataset
    {
    }

    public interface IWorkspace
    {
    }

    public interface IWorkspaceFactory
    {
        IWorkspace OpenFromFile(string fileName, int hWnd);
    }
}

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterWorkspace
    {
        IRasterDataset OpenRasterDataset(string name);
    }

    /// <summary>Opens a folder as a raster workspace.</summary>
    public class RasterWorkspaceFactoryClass : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            // A missing folder throws DirectoryNotFoundException in this stub; ArcObjects reports
            // its failures to .NET callers as COM exceptions.
            if (!Directory.Exists(fileName))
                throw new DirectoryNotFoundException(fileName);
            return new RasterWorkspace(fileName);
        }

        private class RasterWorkspace : IWorkspace, IRasterWorkspace
        {
            private readonly string _folder;

            public RasterWorkspace(string folder)
            {
                _folder = folder;
            }

            /// <summary>A dataset for a file of the folder that exists; anything else throws.</summary>
            public IRasterDataset OpenRasterDataset(string name)
            {
                string path = Path.Combine(_folder, name);
                // Any file that exists is accepted here, whatever its content; ArcObjects opens
                // only files in a raster format it supports.
                if (!File.Exists(path))
                    throw new FileNotFoundException("Raster dataset not found.", path);
                return new RasterDataset { Path = path };
            }
        }
    }

    public class RasterDataset : IRasterDataset
    {
        public string Path { get; internal set; }
    }
}
