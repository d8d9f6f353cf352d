/*
 * Supplies the shared base for code generators: each generator wraps one kernel object, and
 * AssembledCode joins the header, inner and footer snippets that subclasses override, all empty by
 * default. Static helpers indent code text and turn text into // comment lines.
 * SystemRootMetaClasses returns a cache of system metaclasses. The cache is built lazily under a
 * lock and rebuilt once the environment it came from is no longer active.
 */
namespace CYVIVEX.Compiler
{
    using System.Text;
    using System.Collections.Generic;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using Microsoft.CSharp;
    using Microsoft.VisualBasic;
    using System;
    using CYVIVEX.Kernel;

    public abstract class AssemblerClass
    {
        /// <summary>
        /// Cache filled by SystemRootMetaClasses and shared by all instances and environments; null
        /// means not built yet, and it is only read or written while rootLock is held.
        /// </summary>
        private static MetaClass[] m_rootSystemMetaClasses = null;
        private static object rootLock = new object();

        public BaseClass ReferedCyvivexObject 
        {
            get; set;
        }

        /// <summary>
        /// A null environment gives an empty list and leaves the cache alone. Otherwise the cache
        /// is checked, rebuilt if needed and copied into a new list, all under rootLock, so two
        /// threads never build it at once.
        /// </summary>
        public static CYVIVEXClassList<MetaClass> SystemRootMetaClasses(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaClass> list = new CYVIVEXClassList<MetaClass>();

            if (environment != null)
            {
                lock (rootLock)
                {
                    // The first entry stands for the whole array: if its environment is no longer
                    // active, everything cached is dropped and rebuilt from the environment passed
                    // in. While it stays active, a call with any environment gets the same cached
                    // classes.
                    if (m_rootSystemMetaClasses != null && m_rootSystemMetaClasses.Length > 0)
                    {
                        if (m_rootSystemMetaClasses[0].Environment.Active() == false)
                        {
                            m_rootSystemMetaClasses = null;
                        }
                    }
                    
                    // Each lookup that returns null is skipped, so the array holds only the
                    // classes found; an empty array is not rebuilt by the check above, since that
                    // check needs a first entry.
                    if (m_rootSystemMetaClasses == null)
                    {
                        List<MetaClass> metaslist = new List<MetaClass>();
                        MetaClass mc = environment.GetSystemMetaClass(SystemObjects.SysAny);
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                        }

                        mc = environment.GetSystemMetaClass(SystemObjects.Right);
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                        }

                        mc = environment.GetSystemMetaClass(SystemObjects.Instance);
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                        }

                        mc = environment.GetSystemMetaClass(SystemObjects.UsersFolderRoot);
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                            // The users folder root is added first, then only those of its
                            // derivatives flagged as system objects; the others are left out.
                            foreach (MetaClass childMeta in mc.AllDerivates())
                            {
                                if (childMeta.IsSystemObject)
                                {
                                    metaslist.Add(childMeta);
                                }
                            }
                        }

                        mc = environment.GetSystemMetaClass(SystemObjects.LogsFolder);
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                        }

                        mc = environment.GetSystemMetaClass(SystemObjects.ContentFactory);
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                        }

                        // This metaclass is fetched by a fixed identifier from the data factory
                        // rather than through GetSystemMetaClass.
                        mc = environment.CYVIVEXDataFactory().MetaClass(new Guid("FB07587B-3CB5-4593-876F-D94BE881D669"));
                        if (mc != null)
                        {
                            metaslist.Add(mc);
                        }
                        m_rootSystemMetaClasses = metaslist.ToArray();
                    }
                    list.AddRangeUnique(m_rootSystemMetaClasses);
                }
            }

            return list;
        }

        public AssemblerClass(BaseClass referenceObject)
        {
            ReferedCyvivexObject = referenceObject;
        }

        /// <summary>
        /// Each piece from splitting at '\n' gets tabs times four spaces in front, so tabs 2
        /// prefixes eight spaces; a trailing '\n' yields an empty last piece that is indented too.
        /// </summary>
        protected static string FormatCodeLines(string lines, int tabs)
        {
            StringBuilder sb = new StringBuilder();
            string[] codelines = lines.Split('\n');

            foreach (string codeline in codelines)
            {
                string tab = new string(' ', tabs * 4);
                sb.Append(tab + codeline);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prefixes "//" with no space to each piece split at Environment.NewLine and puts line
        /// breaks between them but none after the last, so "a", NewLine, "b" becomes "//a", a line
        /// break and "//b". Null or empty input gives an empty string.
        /// </summary>
        public static string FormatComment(string comment) 
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(comment))
            {
                string[] comments = comment.Split(new string[]{Environment.NewLine },  StringSplitOptions.None);
                for (int i = 0; i < comments.Length; i++)
                {
                    if (i < comments.Length - 1)
                    {
                        sb.AppendLine("//" + comments[i]);
                    }
                    else
                    {
                        sb.Append("//" + comments[i]);
                    }
                }
            }            
            return sb.ToString();
        }

        /// <summary>
        /// Used for the banner title; gives an empty string when no object is referenced.
        /// </summary>
        protected virtual string Name()
        {
            if (ReferedCyvivexObject != null)
            {
                return ReferedCyvivexObject.Name;
            }
            else
            {
                return "";
            }
        }

        protected virtual string MainHeaderCodeSnippet()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("//######################################################################");
            sb.AppendLine("//##");
            sb.AppendLine(string.Format("//## {0}", Name()));
            if (ReferedCyvivexObject != null)
            {
                sb.AppendLine(string.Format("//## Metaclass: {0}", ReferedCyvivexObject.ID));
                sb.AppendLine(string.Format("//## {0}", ReferedCyvivexObject.Description));
                // A version of 0 prints only the creation timestamp; any other version prints the
                // update timestamp before it.
                if (ReferedCyvivexObject.Version == 0)
                {
                    sb.AppendLine(string.Format("//## Version:{0}, CTS @ {1}", ReferedCyvivexObject.Version, ReferedCyvivexObject.CreationTimeStamp.ToString()));
                }
                else
                {
                    sb.AppendLine(string.Format("//## Version:{0}, UTS @ {1}, CTS @ {2}", ReferedCyvivexObject.Version, ReferedCyvivexObject.UpdateTimeStamp.ToString(), ReferedCyvivexObject.CreationTimeStamp.ToString()));
                }
            }
            sb.AppendLine("//##");
            sb.AppendLine("//######################################################################");
            return sb.ToString();
        }
        
        protected virtual string HeaderCodeSnippet()
        {
            return "";
        }

        protected virtual string InnerCodeSnippet()
        {
            return "";
        }

        protected virtual string FooterCodeSnippet()
        {
            return "";
        }

        /// <summary>
        /// Joins the three snippets in header, inner, footer order with no separators; the banner
        /// from MainHeaderCodeSnippet appears only if a subclass puts it in one of them.
        /// </summary>
        public virtual string AssembledCode()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(HeaderCodeSnippet());
            sb.Append(InnerCodeSnippet());
            sb.Append(FooterCodeSnippet());

            return sb.ToString();
        }
    }
}
