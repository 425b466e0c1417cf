/*
 * Rewrites an expression tree, swapping each occurrence of one parameter, matched by reference,
 * for any replacement expression, while other parameters are visited normally. Calling Visit on a
 * body returns the rewritten tree.
 */
using System.Linq.Expressions;

namespace RenviNex;

public class ReplaceParameterVisitor : ExpressionVisitor
{
    private ParameterExpression _oldParameter;
    private Expression _newParameter;
    
    public ReplaceParameterVisitor(ParameterExpression oldParameter, Expression newParameter)
    {
        _oldParameter = oldParameter;
        _newParameter = newParameter;
    }

    protected override Expression VisitParameter(ParameterExpression node)
    {
        if (node == _oldParameter)
        {
            return _newParameter;
        }
        
        return base.VisitParameter(node);
    }
}
