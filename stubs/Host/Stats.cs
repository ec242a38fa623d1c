// Stand-in for the autotest host's result viewer: `Host --stats TASK [PRODUCT]` shows a run's charts
// (Statistics.DrawLines) above its product's error trend over the runs in the store (Statistics.All).
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.DWH2.Testing;

namespace Host
{
    internal static partial class Program
    {
        /// <summary>Opens the viewer of TASK and PRODUCT (default: the task's product); exitCode 0 once it is closed.</summary>
        static partial void Stats(string[] args, ref int exitCode)
        {
            int link, product = 0;
            if (args.Length < 2 || args.Length > 3 || !int.TryParse(args[1], out link)
                || args.Length == 3 && !int.TryParse(args[2], out product))
            {
                Console.Error.WriteLine("usage: Host --stats TASK [PRODUCT]");
                return;
            }
            DateTime from, to;
            using (var context = new AutotestContext())
            {
                var task = context.tasks.FirstOrDefault(t => t.link == link);
                if (task == null || args.Length == 2 && task.product_link == null)
                {
                    Console.Error.WriteLine(task == null ? "No task {0} in {1}" : "Task {0} has no product: give PRODUCT",
                        link, AutotestContext.FileName);
                    return;
                }
                if (args.Length == 2) product = task.product_link.Value;
                // The product's runs in the store: from the earliest to the latest date_execute.
                var dates = context.tasks.Where(t => t.product_link == product && t.date_execute != null)
                    .Select(t => t.date_execute.Value).DefaultIfEmpty(DateTime.Now).ToList();
                from = dates.Min();
                to = dates.Max();
            }
            var panel = new Panel { Dock = DockStyle.Fill };
            var chart = new ChartControl { Dock = DockStyle.Bottom, Height = 200 };
            var form = new Form { Text = string.Format("Task {0}, product {1}", link, product), Width = 1280, Height = 1024 };
            form.Controls.Add(panel);
            form.Controls.Add(chart);
            Statistics.DrawLines(link, panel);
            Statistics.All(product, from, to, chart);
            Application.Run(form);
            exitCode = 0;
        }
    }
}
