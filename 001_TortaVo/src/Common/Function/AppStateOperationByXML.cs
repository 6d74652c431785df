/*
 * Writes application settings into the executable's own .config file through System.Configuration.
 * A custom section carries one required jdControl string attribute. SaveWindowsElemnetState swaps
 * a whole section in under a given name, while SavePropertyGrid changes the value of one
 * appSettings key that must already exist. Each save writes the file and then refreshes that
 * section, so later reads through ConfigurationManager see the new value instead of the cached
 * one.
 */
using System;
using System.Configuration;
using System.Windows.Forms;


namespace TortaVo.Common.Function
{
    /// <summary>
    /// 保存控件属性配置类, 用于保存ControlAttributes中controlCategory控件类型的控件属性对象，其他控件不保存。
    /// </summary>
    public sealed class ControlAttrConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Because the attribute is required, a section element without jdControl fails when the
        /// section is read.
        /// </summary>
        [ConfigurationProperty("jdControl", IsRequired = true)]

        //保存
        public string JDControl
        {
            get { return (string)base["jdControl"]; }
            set { base["jdControl"] = value; }
        }
            
    }

    /// <summary>
    /// 操作application state: 将控件的属性设置保存到XML文件, 和从XML文件中获取控件的属性设置
    /// </summary>
    public class ControlAttrsOperWithXML : ConfigurationSection
    {
        //构造
        public ControlAttrsOperWithXML(ControlAttrConfigurationSection section) { }

        [ConfigurationProperty("controlAttrSection", IsRequired = true)]
        public ControlAttrConfigurationSection ControlAttrSection 
        {
            get { return (ControlAttrConfigurationSection)this["controlAttrSection"]; }
            set { this["controlAttrSection"] = value; }
        }

        //保存
        public void SaveWindowsElemnetState(ControlAttrConfigurationSection controlAttssection, string sectionName)
        {
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Add throws if a section with that name is already registered, so any existing one is
            // removed first and the new one takes its place.
            cfg.Sections.Remove(sectionName);
            cfg.Sections.Add(sectionName, controlAttssection);
            cfg.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection(sectionName); //刷新配置
        }
    }

    /// <summary>
    /// PropertyGridValue
    /// </summary>
    public class AppStatesSet
    {
        public void SavePropertyGrid(string _SettingKey, string _Value)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // The key must already exist in appSettings: the indexer gives null for an unknown
                // key, so the assignment throws, the catch below only shows the message, and
                // nothing is saved.
                config.AppSettings.Settings[_SettingKey].Value = _Value;
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings"); //刷新名为appSettings的节
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }

}
