/*
 * Forms one link in a chain of undo services. Every IUndoService member forwards unchanged to the
 * service given to the constructor. A subclass overrides the virtual members it needs and calls
 * base to pass the call on. The constructor does not check the next service, and no member does
 * either, so a null next service fails on first use.
 */
namespace Eco.Services
{
	public class ChainedUndoServiceBase : IUndoService
	{
		private IUndoService m_NextUndoService;

		public ChainedUndoServiceBase(IUndoService nextUndoService)
		{
			this.m_NextUndoService = nextUndoService;
		}

		/// <summary>
		/// Read-only; the next link is fixed at construction.
		/// </summary>
		public IUndoService NextUndoService
		{
			get
			{
				return this.m_NextUndoService;
			}
		}

		public virtual string GetUniqueBlockName(string suggestedName)
		{
			return NextUndoService.GetUniqueBlockName(suggestedName);
		}

		public virtual bool CanUndoBlock(string blockName)
		{
			return NextUndoService.CanUndoBlock(blockName);
		}

		public virtual bool CanRedoBlock(string blockName)
		{
			return NextUndoService.CanRedoBlock(blockName);
		}

		public virtual void UndoLatest()
		{
			NextUndoService.UndoLatest();
		}

		public virtual void RedoLatest()
		{
			NextUndoService.RedoLatest();
		}

		public virtual void UndoBlock(string blockName)
		{
			NextUndoService.UndoBlock(blockName);
		}

		public virtual void RedoBlock(string blockName)
		{
			NextUndoService.RedoBlock(blockName);
		}

		public virtual void StartUndoBlock(string blockName)
		{
			NextUndoService.StartUndoBlock(blockName);
		}

		public virtual void StartUndoBlock()
		{
			NextUndoService.StartUndoBlock();
		}

		public virtual void ClearAllUndoBlocks()
		{
			NextUndoService.ClearAllUndoBlocks();
		}

		public virtual IUndoBlockList UndoList
		{
			get
			{
				return NextUndoService.UndoList;
			}
		}

		public virtual IUndoBlockList RedoList
		{
			get
			{
				return NextUndoService.RedoList;
			}
		}

		/// <summary>
		/// Transaction calls forward one by one. A subclass intercepting one of them should handle
		/// start, commit and rollback together so its own state stays in step.
		/// </summary>
		public virtual void StartTransaction()
		{
			NextUndoService.StartTransaction();
		}

		public virtual void CommitTransaction()
		{
			NextUndoService.CommitTransaction();
		}

		public virtual void RollbackTransaction()
		{
			NextUndoService.RollbackTransaction();
		}

		public virtual bool IsInTransaction
		{
			get
			{
				return NextUndoService.IsInTransaction;
			}
		}

		public virtual int TransactionNesting
		{
			get
			{
				return NextUndoService.TransactionNesting;
			}
		}
	}
}
