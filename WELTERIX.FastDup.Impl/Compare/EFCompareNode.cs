/*
 * Groups files into duplicate sets by passing each file down a tree that has one level per compare
 * rule, following each rule's NextRule. At each level a node sends the file to the child branch
 * whose files the rule judges equal, and creates a new branch when none matches. Below the last
 * rule an EFCompareNodeNull leaf stores the files, so files share a leaf only if every rule in the
 * chain compared them equal. Afterwards GetDupGroups walks the tree and collects each leaf that
 * holds two or more files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces;

namespace WELTERIX.FastDup.Impl.Compare
{
    public abstract class EFCompareNode
    {
        protected readonly IEFDupProgressListener _listener;

        public abstract void InsertFile(EFFileInfo fileInfo);
        public abstract bool HasSameFiles(EFFileInfo fileInfo, EFCompareRule rule);
        public abstract void GetDupGroups(List<EFFileDupGroup> dupGroups);

        protected EFCompareNode(IEFDupProgressListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// A null rule ends the chain with a leaf built on this node's listener. Any other rule
        /// builds its own node type, by default a hash node that takes the rule's listener.
        /// </summary>
        protected EFCompareNode CreateChildNode(EFCompareRule rule)
        {
            if (rule == null)
                return new EFCompareNodeNull(_listener);

            return rule.CreateCompareNode();
        }
    }

    public class EFCompareNodeCompare : EFCompareNode
    {
        private readonly EFCompareRule Rule;
        private EFFileInfo _file1;

        private readonly List<KeyValuePair<EFFileInfo, EFCompareNode>> _list;

        public EFCompareNodeCompare(EFCompareRule rule)
            : base(rule.Listener)
        {
            Rule = rule;

            _list = new List<KeyValuePair<EFFileInfo, EFCompareNode>>();
        }

        /// <summary>
        /// Each branch is keyed by the file that opened it. A new file is compared with these keys
        /// in order until one compares equal, so the cost grows with the number of distinct
        /// branches.
        /// </summary>
        public override void InsertFile(EFFileInfo fileInfo)
        {
            if (_file1 == null)
                _file1 = fileInfo;

            // проверяем, требуется ли создавать новую ветку для файла
            foreach (KeyValuePair<EFFileInfo, EFCompareNode> keyValuePair in _list)
            {
                if (Rule.Compare(fileInfo, keyValuePair.Key) == 0)
                {
                    keyValuePair.Value.InsertFile(fileInfo);
                    return;
                }
            }

            EFCompareNode node = CreateChildNode(Rule.NextRule);
            node.InsertFile(fileInfo);
            _list.Add(new KeyValuePair<EFFileInfo, EFCompareNode>(fileInfo, node));
        }

        /// <summary>
        /// The rule passed in is the parent's rule, not this node's own Rule, and the first file
        /// inserted stands for every file in the node.
        /// </summary>
        public override bool HasSameFiles(EFFileInfo fileInfo, EFCompareRule rule)
        {
            return rule.Compare(_file1, fileInfo) == 0;
        }

        public override void GetDupGroups(List<EFFileDupGroup> dupGroups)
        {
            _list.ForEach(pair => pair.Value.GetDupGroups(dupGroups));
        }
    }

    public class EFCompareNodeHash : EFCompareNode
    {
        private readonly EFCompareRule _parentRule;
        private readonly Dictionary<int, List<EFCompareNode>> _dict;
        private EFFileInfo _file;
        private EFFileInfo _skippedFileInfo;

        public EFCompareNodeHash(EFCompareRule rule)
            : base(rule.Listener)
        {
            _parentRule = rule;
            _dict = new Dictionary<int, List<EFCompareNode>>();
        }

        public override bool HasSameFiles(EFFileInfo fileInfo, EFCompareRule rule)
        {
            return rule.Compare(_file, fileInfo) == 0;
        }

        /// <summary>
        /// The first file is only held in _skippedFileInfo, and hashing starts when a second file
        /// arrives, so a branch that only ever gets one file never calls CalculateHash. For
        /// example, inserting A holds it, and inserting B then hashes and places A, then B.
        /// </summary>
        public override void InsertFile(EFFileInfo fileInfo)
        {
            if (_file == null)
                _file = fileInfo;

            if (_dict.Values.Count == 0 && _skippedFileInfo == null)
            {
                _skippedFileInfo = fileInfo;
                return;
            }
            if (_skippedFileInfo != null)
            {
                InsertFileInternal(_skippedFileInfo);
                _skippedFileInfo = null;
            }
            InsertFileInternal(fileInfo);

        }

        public override void GetDupGroups(List<EFFileDupGroup> dupGroups)
        {
            _dict.Values.ForEach(list => list.ForEach(value => value.GetDupGroups(dupGroups)));
        }

        /// <summary>
        /// An equal hash only picks a bucket, and within it Compare against each child's first file
        /// picks the child, so files whose hashes collide but compare unequal get separate
        /// children. Files that compare equal but hash differently never meet, so a rule's hash has
        /// to agree with its Compare.
        /// </summary>
        private void InsertFileInternal(EFFileInfo fileInfo)
        {
            int hash = _parentRule.CalculateHash(fileInfo);

            List<EFCompareNode> nodes;
            if (!_dict.TryGetValue(hash, out nodes))
            {
                nodes = new List<EFCompareNode>();
                _dict.Add(hash, nodes);
            }

            EFCompareNode node = nodes.FirstOrDefault(n => n.HasSameFiles(fileInfo, _parentRule));
            if (node == null)
            {
                node = CreateChildNode(_parentRule.NextRule);
                nodes.Add(node);
            }
            node.InsertFile(fileInfo);
        }
    }

    public class EFCompareNodeNull : EFCompareNode
    {
        /// <summary>
        /// KeptSize holds the smallest file size seen, which is the copy kept. TotalSize is the sum
        /// of all sizes, so TotalSize - KeptSize is the space that could be freed.
        /// </summary>
        private long KeptSize;
        private long TotalSize;

        private readonly List<EFFileInfo> Files;

        public EFCompareNodeNull(IEFDupProgressListener listener)
            : base(listener)
        {
            Files = new List<EFFileInfo>();
        }

        public override bool HasSameFiles(EFFileInfo fileInfo, EFCompareRule rule)
        {
            return Files.Count == 0 ? false : rule.Compare(Files[0], fileInfo) == 0;
        }

        /// <summary>
        /// Reports how much the space that could be freed grew with this file. With sizes 100, 100,
        /// 80, the second insert gives TotalSize 200 and KeptSize 100 and reports 100. The third
        /// gives 280 and 80 and reports 200 - 100 = 100. The first file reports nothing.
        /// </summary>
        public override void InsertFile(EFFileInfo fileInfo)
        {
            Files.Add(fileInfo);
            long lastDupSize = TotalSize - KeptSize;
            TotalSize += fileInfo.Size;
            if (Files.Count == 1)
                KeptSize = TotalSize;
            else if (KeptSize > fileInfo.Size)
                KeptSize = fileInfo.Size;
            long actualDupSize = TotalSize - KeptSize;

            if (Files.Count > 1)
                _listener.DuplicateFileFound(fileInfo.Path, actualDupSize - lastDupSize);
        }

        public override void GetDupGroups(List<EFFileDupGroup> dupGroups)
        {
            // A leaf with a single file holds no duplicate and yields no group.
            if (Files.Count < 2)
                return;
            dupGroups.Add(new EFFileDupGroup(Files));
        }
    }
}
