/*
 * Stores parsed XML as nested Hashtables: each XMLNode maps a name to a string value, a child
 * XMLNode or an XMLNodeList. GetObject walks a path of names separated by '>', and a segment that
 * follows a list is read as a numeric index. For example "root>item>0>name" goes from node root to
 * list item, takes element 0, then reads name. XMLNodeList adds stack-style Push and Pop to
 * ArrayList.
 */
using System;
using System.Collections;

public class XMLNode : Hashtable
{
    //取该节点下的节点集
    public XMLNodeList GetNodeList(string path)
    {
        return (GetObject(path) as XMLNodeList);
    }

    //取该节点下的节点
    public XMLNode GetNode(string path)
    {
        return (GetObject(path) as XMLNode);
    }

    //取节点值
    public string GetValue(string path)
    {
        return (GetObject(path) as string);
    }

    //根据路径取节点
    private object GetObject(string path)
    {
        string[] paths = path.Split('>');
        XMLNode curNode = this;
        XMLNodeList list = null;
        bool isList = false;
        for (int i = 0; i < paths.Length; i++)
        {
            if (isList)
            {
                // int.Parse throws on a segment that is not a number, and an index outside the
                // list throws as well.
                curNode = (XMLNode)list[int.Parse(paths[i])];
                isList = false;
                continue;
            }
            object subObject = curNode[paths[i]];
            if (subObject is ArrayList)
            {
                list = (XMLNodeList)subObject;
                isList = true;
                continue;
            }
            // A middle segment that is neither a node nor a list stops the walk, and the reached
            // path is logged as a warning.
            if (i < paths.Length - 1)
            {
                if (subObject is XMLNode)
                {
                    curNode = (XMLNode)subObject;
                    continue;
                }

                string errPath = "";
                for (int k = 0; k <= i; k++)
                {
                    errPath = errPath + ">" + paths[k];
                }
                UnityEngine.Debug.LogWarning("XML path " + path + " stops at " + errPath);

            }
            // Returns at the first segment that is neither a list nor a node; any later segments
            // are ignored and a missing key gives null.
            return subObject;
        }
        // This point is reached only when the last segment was a list name or a list index: the
        // first returns the list, the second the indexed node.
        if (isList)
        {
            return list;
        }
        else
        {
            return curNode;
        }
    }
}

public class XMLNodeList : ArrayList
{
    public XMLNode Pop()
    {
        // An empty list throws here. If the same node was pushed twice, Remove takes out its first
        // occurrence rather than the last.
        XMLNode ret = (XMLNode)this[Count - 1];
        Remove(ret);
        return ret;
    }

    public int Push(XMLNode item)
    {
        Add(item);
        // Push returns the new count, e.g. 3 after pushing onto a list of 2.
        return Count;
    }        
}
