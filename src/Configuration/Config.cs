/*
 * Wraps one XmlDocument, loaded from a file or a string, and reads and writes node text and
 * attributes addressed by path segments that are joined with "/" into an XPath expression. Load
 * failures return false and keep the message in ErrorMessage instead of throwing. Setters write
 * the document back to disk only when it came from a file through load; after loadXml, changes
 * stay in memory. Getters return an empty string or null when no node matches, and setters do
 * nothing in that case.
 */
using System;
using System.Xml;


namespace Configuration
{
	public class Config
	{

		/// <summary>
		/// 当前操作的xml的XmlDocument对象
		/// </summary>
		private XmlDocument doc;

		/// <summary>
		/// 当前页面操作文件的路径
		/// </summary>
		private string configPath;

		/// <summary>
		/// Holds the message from the last failed load or loadXml; a later successful load does not
		/// clear it.
		/// </summary>
		private string errorMessage;

		public Config()
		{
			doc = new XmlDocument();
			// With no resolver, the document does not fetch external resources such as DTDs while
			// loading.
			doc.XmlResolver = null;
		}

        public string ScriptPath
        {
            get
            {
                // The node path here is I_CAT/ScriptPath; setting the property saves the file when
                // the document was loaded from one.
                return getConfigInnerText("I_CAT", "ScriptPath");
            }
            set
            {
                setConfigInnerText(value, "I_CAT", "ScriptPath");
            }
        }

        public bool load(string configPath)
        {
            // Only XML, I/O and access errors are caught and turned into false; any other
            // exception reaches the caller.
            try
            {
                doc.Load(configPath);
            }
            catch (Exception error) when (error is XmlException || error is System.IO.IOException || error is UnauthorizedAccessException)
            {
                this.errorMessage = error.Message;
                return false;
            }

            // The path is stored only after Load succeeds, and the setters later save to this
            // file.
            this.configPath = configPath;
            return true;
        }

        public bool loadXml(string configCont)
        {
            try
            {
                doc.LoadXml(configCont);
            }
            catch (XmlException error)
            {
                this.errorMessage = error.Message;
                return false;
            }

            // Clearing the path marks the document as in-memory, so setters no longer write to a
            // file loaded earlier.
            this.configPath = null;
            return true;
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// Retrieve the Inner Text of the node located at the path
        /// </summary>
        /// <param name="paramList">The node path which is a Xml Xpath format</param>
        /// <returns>The Inner Text</returns>
        public string getConfigInnerText(params string[] paramList)
        {
            XmlNode node = getConfigNode(paramList);
            if (node == null)
            {
                // A missing node gives an empty string, not null.
                return "";
            }

            return node.InnerText;
        }

        public string getConfigAttributeValue(string attrName, params string[] paramList)
        {
            XmlNode node = getConfigNode(paramList);
            if (node == null)
            {
                return "";
            }

            // A node without the named attribute also gives an empty string.
            if (node.Attributes[attrName] != null)
            {
                return node.Attributes[attrName].Value;
            }

            return "";
        }

		private string getNodePath(params string[] paramList) 
		{
			//编辑xml缺省路径表达式
			string strNodePath = paramList[0];
			// For example ("I_CAT", "ScriptPath") becomes "I_CAT/ScriptPath"; one segment is used
			// as it is, and an empty list fails on paramList[0].
			for (int i = 1; i < paramList.Length; i++) 
			{
				strNodePath += "/" + paramList[i];
			}
            
			return strNodePath;
		}

		private XmlNode getConfigNode(params string[] paramList) 
		{
			string strNodePath = getNodePath(paramList);

			// SelectSingleNode gives the first match in document order, or null when nothing
			// matches.
			return doc.SelectSingleNode(strNodePath);
		}

        /// <summary>
        /// change the inner text of the node located at the path
        /// </summary>
        /// <param name="innerText">the new inner text</param>
        /// <param name="paramList">the inner text node located path</param>
        public void setConfigInnerText(string innerText, params string[] paramList)
        {
            XmlNode node = getConfigNode(paramList);
            if (node == null)
            {
                return;
            }

            node.InnerText = innerText;
            // Changes are saved at once when a file path is known.
            if (configPath != null)
            {
                doc.Save(configPath);
            }
        }

        /// <summary>
        /// SetAttribute adds the attribute or replaces its value; the located node is cast to
        /// XmlElement first.
        /// </summary>
        public void setConfigAttributeValue(string attrValue, string attrName, params string[] paramList)
        {
            XmlNode node = getConfigNode(paramList);
            if (node == null)
            {
                return;
            }

            ((XmlElement)node).SetAttribute(attrName, attrValue);
            if (configPath != null)
            {
                doc.Save(configPath);
            }
        }


        /// <summary>
        /// 取得父节点下具有子节点名称的子节点的总数
        /// </summary>
        /// <param name="subNodeName">子节点名称</param>
        /// <param name="paramList">父节点的路径地址</param>
        /// <returns>子节点个数</returns>
        public int subNodesCount(string subNodeName, params string[] paramList)
        {
            string nodePath = getNodePath(paramList);
            // For example, subNodeName "Item" under ("I_CAT", "List") selects "I_CAT/List/Item".
            nodePath = nodePath + "/" + subNodeName;

            XmlNodeList nodes = doc.SelectNodes(nodePath);
            // Gives zero when no child matches.
            return nodes.Count;
        }

        public string getSubNodeInnerTextbyIndex(int index, string subNodeName, params string[] paramList)
        {
            XmlNode node = getSubNodebyIndex(index, subNodeName, paramList);
            if (node == null)
            {
                // Unlike getConfigInnerText, a missing node gives null here.
                return null;
            }

            return node.InnerText;
        }

        public string getSubNodeAttributebyIndex(int index, string subNodeName, string attrName, params string[] paramList)
        {
            XmlNode node = getSubNodebyIndex(index, subNodeName, paramList);
            if (node == null)
            {
                // Null means no child at that index; an empty string below means the child exists
                // but lacks the attribute.
                return null;
            }

            if (node.Attributes[attrName] != null)
            {
                return node.Attributes[attrName].Value;
            }

            return "";
        }

        private XmlNode getSubNodebyIndex(int index, string subNodeName, params string[] paramList)
        {
            string nodePath = getNodePath(paramList);
            nodePath = nodePath + "/" + subNodeName;

            XmlNodeList nodes = doc.SelectNodes(nodePath);
            // The index is zero-based in document order; an index equal to or past the count gives
            // null.
            if (index < nodes.Count)
            {
                return nodes[index];
            }

            return null;
        }
	}
}
