// Stand-in for the application's data model: its data classes and a small in-memory catalogue seeded at start.
using System.Collections.Generic;
using System.Linq;
using Allabex.DWH2.DataModel.Data.VirtualObjects;
using Allabex.DWH2.Dynamic.Data;

namespace Allabex.DWH2.Dynamic.Data
{
    public enum EntityType { Entity = 1, Dictionary, Source, Report, SqlReport, Calculator, Indicator, ReportPackage }
    public enum EntityObjectType { Object = 1, Dictionary, Document, CalcTable, CalcReport, ReportRdl, ReportPackage, Calculator }
}

namespace Allabex.DWH2.DataModel.Data
{
    public interface ITestableData { string Name { get; } int Id { get; } }

    /// <summary>A catalogue row: a unique Id from the catalogue's counter, a code and a name (grid columns).</summary>
    public abstract class CatalogueRow : ITestableData
    {
        protected CatalogueRow(string code, string name) { Id = Catalogue.NextId(); Code = code; Name = name; }
        public int Id { get; private set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public override string ToString() { return Name; }
    }

    /// <summary>A template (макет) of a dictionary or a data source; its objects are the dictionaries/documents.</summary>
    public partial class Entity : CatalogueRow
    {
        public Entity(EntityType type, string code, string name) : base(code, name) { Type = type; }
        public EntityType Type { get; set; }
        public List<EntityObject> Objects { get; } = new List<EntityObject>();
    }

    /// <summary>An edit form of an object (DesignerListView rows).</summary>
    public partial class EditForm : CatalogueRow { public EditForm(string code, string name) : base(code, name) { } }

    /// <summary>An element of a dictionary, or a document of a data source (ElementListView rows).</summary>
    public partial class ElementItem : CatalogueRow { public ElementItem(string code, string name) : base(code, name) { } }

    /// <summary>A global indicator (EntityMeasureListView rows).</summary>
    public partial class Indicator : CatalogueRow { public Indicator(string code, string name) : base(code, name) { } }

    /// <summary>An RDL report (ReportListView rows).</summary>
    public partial class RdlReport : CatalogueRow { public RdlReport(string code, string name) : base(code, name) { } }

    /// <summary>An EOD template (EODTemplatesListView rows).</summary>
    public partial class EodTemplate : CatalogueRow { public EodTemplate(string code, string name) : base(code, name) { } }

    /// <summary>The in-memory catalogue, seeded once at start.</summary>
    public static partial class Catalogue
    {
        static int lastId;
        static bool seeded;
        public static int NextId() { return ++lastId; }

        public static readonly List<Entity> Entities = new List<Entity>();
        public static readonly List<Indicator> Indicators = new List<Indicator>();
        public static readonly List<RdlReport> Reports = new List<RdlReport>();
        public static readonly List<EodTemplate> EodTemplates = new List<EodTemplate>();

        /// <summary>The templates of one kind (EntityType.Dictionary or EntityType.Source), as a new list.</summary>
        public static List<Entity> Templates(EntityType type) { return Entities.Where(e => e.Type == type).ToList(); }

        static partial void SeedEodLog();

        /// <summary>Fills the catalogue once (MainForm calls it at start).</summary>
        public static void Seed()
        {
            if (seeded) return;
            seeded = true;
            for (int i = 1; i <= 3; i++)
            {
                AddTemplate(EntityType.Dictionary, EntityObjectType.Dictionary, "Справочник", i);
                AddTemplate(EntityType.Source, EntityObjectType.Document, "Источник данных", i);
                Indicators.Add(new Indicator("GI" + i, "Глобальный показатель " + i));
                Reports.Add(new RdlReport("RDL" + i, "Отчет RDL " + i));
                EodTemplates.Add(new EodTemplate("EOD" + i, "Шаблон ЭОД " + i));
            }
            SeedEodLog();
        }

        static void AddTemplate(EntityType type, EntityObjectType objectType, string kind, int i)
        {
            var code = (type == EntityType.Dictionary ? "DICT" : "SRC") + i;
            var entity = new Entity(type, code, "Макет: " + kind + " " + i);
            for (int j = 1; j <= 3; j++)
            {
                var obj = new EntityObject(entity, objectType, code + "_" + j, kind + " " + i + "." + j);
                for (int k = 1; k <= 3; k++)
                {
                    obj.Forms.Add(new EditForm(obj.Code + "_F" + k, "Форма редактирования " + k));
                    obj.Elements.Add(new ElementItem(obj.Code + "_E" + k, "Элемент " + k));
                }
                entity.Objects.Add(obj);
            }
            Entities.Add(entity);
        }
    }
}

namespace Allabex.DWH2.DataModel.Data.VirtualObjects
{
    /// <summary>An object of a template: a dictionary or a data source's document kind, with edit forms and elements.</summary>
    public partial class EntityObject : Allabex.DWH2.DataModel.Data.CatalogueRow
    {
        public EntityObject(Allabex.DWH2.DataModel.Data.Entity owner, EntityObjectType type, string code, string name)
            : base(code, name) { Owner = owner; Type = type; }
        public Allabex.DWH2.DataModel.Data.Entity Owner { get; private set; }
        public EntityObjectType Type { get; set; }
        public List<Allabex.DWH2.DataModel.Data.EditForm> Forms { get; } = new List<Allabex.DWH2.DataModel.Data.EditForm>();
        public List<Allabex.DWH2.DataModel.Data.ElementItem> Elements { get; } = new List<Allabex.DWH2.DataModel.Data.ElementItem>();
    }
}
