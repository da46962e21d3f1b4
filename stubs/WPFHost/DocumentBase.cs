// Stand-in for ReflectionStudio.Components.UserControls.DocumentBase of the ReflectionStudio.Core report
// host (not available here): the user control a report document derives from; the host calls SetUp
// with its parameters (Oracle connection, report-service client, ...) after creating the document.
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        /// <summary>
        /// The host's own part of the set-up (docking, title) has no counterpart here; documents read
        /// the parameters they need in their override.
        /// </summary>
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
