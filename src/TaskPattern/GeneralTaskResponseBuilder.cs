/*
 * Stores a response, responder, response view and view elements through setters that each return
 * this for chaining. BuildResponse is virtual and returns null here, so any use of the stored
 * parts depends on an override.
 */
using RALNOFEN.MonoBehaviours.Tasks.Response;

namespace TaskPattern
{
    public class GeneralTaskResponseBuilder : ITaskResponseBuilder
    {
        
        private ITaskResponse _response;
        
        private ITaskResponder _responder;

        private ITaskView _responseView;
        private ITaskViewElements _responseViewElements;
        
        /// <summary>
        /// Returns null unless overridden; the stored fields are private, so an override outside
        /// this class cannot read them.
        /// </summary>
        public virtual ITaskResponse BuildResponse()
        {
            return null;
        }

        public ITaskResponseBuilder SetResponse(ITaskResponse response)
        {
            _response = response;
            return this;
        }

        public ITaskResponseBuilder SetResponder(ITaskResponder responder)
        {
            _responder = responder;
            return this;
        }

        public ITaskResponseBuilder SetResponseView(ITaskView responseView)
        {
            _responseView = responseView;
            return this;
        }

        public ITaskResponseBuilder SetResponseViewElements(ITaskViewElements responseViewElements)
        {
            _responseViewElements = responseViewElements;
            return this;
        }
    }
}
