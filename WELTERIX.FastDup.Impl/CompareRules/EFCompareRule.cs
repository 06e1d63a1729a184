/*
 * Defines the base of a compare rule, which says whether two files are equal (Compare returns 0)
 * and gives a hash that is used for bucketing. Rules are chained through NextRule so that each
 * level of the compare tree applies one rule. A rule also builds the node for its level, and
 * CreateByType maps a rule type to its concrete class.
 */
using System;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.CompareRules;

namespace WELTERIX.FastDup.Impl.CompareRules
{
    public abstract class EFCompareRule : IEFCompareRule
    {
        private EFCompareRuleType _type;
        private int _priority;
        private EFCompareRule _nextRule;
        private EFSmallFileCache _fileCache;
        private IEFDupProgressListener _listener;

        public abstract int CalculateHash(EFFileInfo fileInfo);
        public abstract int Compare(EFFileInfo fileInfo1, EFFileInfo fileInfo2);

        /// <summary>
        /// Type and Priority are fixed here, since their setters are private.
        /// </summary>
        protected EFCompareRule(EFCompareRuleType type, int priority)
        {
            Type = type;
            Priority = priority;
        }

        public EFCompareRuleType Type
        {
            get { return _type; }
            private set { _type = value; }
        }

        public int Priority
        {
            get { return _priority; }
            private set { _priority = value; }
        }

        public EFCompareRule NextRule
        {
            get { return _nextRule; }
            set { _nextRule = value; }
        }

        public EFSmallFileCache FileCache
        {
            get { return _fileCache; }
            set { _fileCache = value; }
        }

        /// <summary>
        /// The base rule depends on no other rule type, and subclasses may override this.
        /// </summary>
        public virtual EFCompareRuleType DependsOn
        {
            get { return EFCompareRuleType.None; }
        }

        /// <summary>
        /// Публичное свойство доступа к аттрибуту слушателя процесом прогресса
        /// </summary>
        public IEFDupProgressListener Listener
        {
            // Must be set before CreateCompareNode, because nodes copy it in their constructor and
            // the leaf calls it for every duplicate, so a null listener fails at that call.
            get { return _listener; }
            set { _listener = value; }
        }

        /// <summary>
        /// Subclasses may return another node type. The default hash node needs CalculateHash to
        /// give equal values for files that Compare equal.
        /// </summary>
        public virtual EFCompareNode CreateCompareNode()
        {
            return new EFCompareNodeHash(this);
        }

        /// <summary>
        /// Any type without a case returns null, and a null NextRule makes the tree end in a leaf.
        /// </summary>
        public static EFCompareRule CreateByType(EFCompareRuleType type)
        {
            switch (type)
            {
                case EFCompareRuleType.FileBytes:
                    return new ContentCompareRule();
                case EFCompareRuleType.FileCRC:
                    return new HashCompareRule();
                case EFCompareRuleType.RegEx:
                    return new PartialHashCompareRule();
                case EFCompareRuleType.Size:
                    return new SizeCompareRule();
                case EFCompareRuleType.Name:
                    return new NameCompareRule();
                case EFCompareRuleType.Date:
                    return new DateCompareRule();
                case EFCompareRuleType.Music:
                    return new MusicCompareRule();
                case EFCompareRuleType.Image:
                    return new ImageCompareRule();
                default:
                    return null;
            }
        }
    }
}
