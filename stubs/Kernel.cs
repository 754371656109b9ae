// Stand-in for the product's kernel assembly (namespace UBIK.Kernel); not the product's code.
// It holds only the members UBIK.UIBase calls, plus what a caller needs to give them input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UBIK.Controls;

namespace UBIK.Kernel
{
    public interface IUBIKObject
    {
        Guid ID { get; }
    }

    public class BaseClass : IUBIKObject
    {
        private readonly Guid m_id = Guid.NewGuid();

        public Guid ID { get { return m_id; } }

        public Guid UID { get { return m_id; } }

        public string Name { get; set; }

        public IUBIKEnvironment Environment { get; internal set; }

        public Display.DisplayData DisplayData { get; set; }
    }

    public class MetaClass : BaseClass
    {
        /// <summary>
        /// The namespace of the content classes, which the kernel generates at run time.
        /// </summary>
        public const string RUNTIME_NAMESPACE = "UBIK.Content";
    }

    public enum FileSystemTypes
    {
        Absolute,
        Relative
    }

    public interface IFileSystem
    {
        FileSystemTypes Type { get; }

        Uri GetUri(string path);
    }

    /// <summary>
    /// A relative file system resolves paths against its root folder.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        public FileSystem(FileSystemTypes type, string root)
        {
            Type = type;
            Root = root;
        }

        public FileSystemTypes Type { get; private set; }

        public string Root { get; private set; }

        public Uri GetUri(string path)
        {
            return new Uri(Path.GetFullPath(Type == FileSystemTypes.Relative ? Path.Combine(Root, path) : path));
        }
    }

    public interface IUBIKEnvironment
    {
        IFileSystem FileSystem { get; }

        DataFactory DataFactory { get; }
    }

    public class DataProvider
    {
        public string ConnectString { get; set; }
    }

    public class DataFactory
    {
        private readonly UBIKEnvironment m_environment;

        internal DataFactory(UBIKEnvironment environment)
        {
            m_environment = environment;
            DataProvider = new DataProvider();
        }

        public DataProvider DataProvider { get; private set; }

        public Kernel.MetaClass MetaClass(Guid id)
        {
            return Find(id, o => o is Kernel.MetaClass) as Kernel.MetaClass;
        }

        public BaseClass SystemObject(Guid id)
        {
            return Find(id, o => o.GetType().Namespace == typeof(BaseClass).Namespace);
        }

        public BaseClass ContentObject(Guid id)
        {
            return Find(id, o => o.GetType().Namespace == Kernel.MetaClass.RUNTIME_NAMESPACE);
        }

        private BaseClass Find(Guid id, Func<BaseClass, bool> kind)
        {
            return m_environment.Objects.FirstOrDefault(o => o.ID == id && kind(o));
        }
    }

    public class UBIKEnvironment : IUBIKEnvironment
    {
        private readonly List<BaseClass> m_objects = new List<BaseClass>();

        public UBIKEnvironment(IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
            DataFactory = new DataFactory(this);
        }

        public IFileSystem FileSystem { get; private set; }

        public DataFactory DataFactory { get; private set; }

        public IEnumerable<BaseClass> Objects { get { return m_objects; } }

        public T Add<T>(T obj) where T : BaseClass
        {
            obj.Environment = this;
            m_objects.Add(obj);
            return obj;
        }

        public DataFactory UBIKDataFactory()
        {
            return DataFactory;
        }
    }

    public class UBIKClassList<T> : List<T>
    {
    }

    /// <summary>
    /// One configured UI action: its key, the object it holds under each parameter key, and its
    /// workflow configurations, each active or not.
    /// </summary>
    public class UIActionConfiguration : BaseClass
    {
        public UIActionConfiguration()
        {
            Parameters = new Dictionary<ParameterKey, BaseClass>();
            WorkflowConfigurations = new List<UIWorkflowConfiguration>();
        }

        public UIActionKey UIActionKey { get; set; }

        public Dictionary<ParameterKey, BaseClass> Parameters { get; private set; }

        public List<UIWorkflowConfiguration> WorkflowConfigurations { get; private set; }

        public static UBIKClassList<UIActionConfiguration> UIActionConfigurations(UBIKEnvironment environment, UIActionKey key, IUIActionParameter[] parameters)
        {
            UBIKClassList<UIActionConfiguration> result = new UBIKClassList<UIActionConfiguration>();
            result.AddRange(environment.Objects.OfType<UIActionConfiguration>().Where(c => c.UIActionKey == key && parameters.All(c.Holds)));
            return result;
        }

        private bool Holds(IUIActionParameter parameter)
        {
            BaseClass held, given = parameter.Parameter as BaseClass;
            return given != null && Parameters.TryGetValue(parameter.Key, out held) && held != null && held.ID == given.ID;
        }

        public UBIKClassList<IUIWorkflowConfiguration> ActiveWorkflows()
        {
            UBIKClassList<IUIWorkflowConfiguration> result = new UBIKClassList<IUIWorkflowConfiguration>();
            result.AddRange(WorkflowConfigurations.Where(w => w.IsActive));
            return result;
        }
    }

    public class Workflow : BaseClass
    {
        public string Description { get; set; }

        public string XAML { get; set; }
    }

    public enum PropertyTypes
    {
        None,
        Boolean,
        String,
        Int32,
        Double,
        DateTime,
        GUID,
        FileReference,
        GeoData,
        Integer
    }

    public class MetaProperty : BaseClass
    {
        public PropertyTypes PropertyType { get; set; }
    }

    public class BaseProperty : BaseClass
    {
    }

    public class SelectiveItem : BaseClass
    {
    }
}

namespace UBIK.Content
{
    /// <summary>
    /// Stands for the content classes that the kernel generates at run time in
    /// MetaClass.RUNTIME_NAMESPACE.
    /// </summary>
    public class ContentObject : Kernel.BaseClass
    {
    }
}
